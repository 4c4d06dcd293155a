using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ExtrasTests
{
    /// <summary>
    /// Throws if the named object is absent, so call it only for objects the scene is expected to
    /// show.
    /// </summary>
    static string Sprite(string name) => Game.Find(name).GetComponent<UnityEngine.UI.Image>().sprite.name;

    [Fact]
    public void SoundAndVibrationToggle()
    {
        using var game = new Game();
        // The first press turns the sound off: it prints the button's label, then the activity's
        // stop and a Kp False line. The second press reverses all three.
        Assert.Contains("静音\nActivity: stop\nActivity: Kp False", game.Run("click SoundButton"));
        Assert.Equal("soundOff", Sprite("SoundButton"));
        Assert.Contains("打开\nActivity: play\nActivity: Kp True", game.Run("click SoundButton"));
        Assert.Equal("soundOn", Sprite("SoundButton"));
        game.Run("click VibroButton");
        Assert.Equal("vibroOff", Sprite("VibroButton"));
        // The preference is saved at once, but the live Admins keeps vibro on until a reload
        // builds a new one from PlayerPrefs.
        Assert.Equal(0, PlayerPrefs.GetInt("vibro"));
        Assert.True(Admins.ads.vibro);
        game.Run("key R", "frames 1");
        Assert.False(Admins.ads.vibro);
        // With vibration off, a full forward run must produce no Taptic output.
        Assert.DoesNotContain("Taptic", game.Run("click TapToStart", Game.Forward, "frames 60"));

        // A second Game resets the statics and replaces the first. Because it captured the first
        // game's writer as its console, disposing both in reverse order restores the real console.
        // The setup saves sound off before the start, so a reload must not turn sound on.
        using var soundSavedOff = new Game(() => PlayerPrefs.SetInt("sound", 0));
        Assert.DoesNotContain("Kp True", soundSavedOff.Run("key R", "frames 1"));
    }

    [Fact]
    public void AdsAndTheStoreAnswerUnpaid()
    {
        using var game = new Game();
        Assert.Contains("VoodooSauce: interstitial shown", game.Run("click Interstitial"));
        Assert.Contains("VoodooSauce: forced interstitial shown", game.Run("click ForcedInterstitial"));
        Assert.Contains("Process purchase failure. Unrecognized product: com.lantavik.blocksbuster.noads. Reason: PaymentDeclined", game.Run("click NoAdsButton"));
        Assert.False(VoodooSauce.premium);
        Assert.Contains("nothing to restore", game.Run("click RestoreButton"));
        Assert.Contains("GDPRButton\nVoodooSauce: GDPR settings shown", game.Run("click GDPRButton"));
        game.Run("click HideButton");
        // HideButton removes Extra2 but stays on screen itself.
        Assert.False(Game.Shown("Extra2"));
        Assert.True(Game.Shown("HideButton"));
    }

    [Fact]
    public void ACompletedNoAdsPurchaseEnablesPremiumAndReloads()
    {
        using var game = new Game();
        var ads = AdsManager.instance;
        ads.OnPurchaseComplete(AdsManager.productIDNoAds);
        game.Run("frames 1");
        Assert.True(VoodooSauce.premium);
        Assert.NotSame(ads, AdsManager.instance);
        Assert.Contains("no interstitial (premium)", game.Run("click Interstitial", "click ForcedInterstitial"));
        // The premium message does not contain "interstitial shown", so this proves no
        // interstitial of either kind was shown.
        Assert.DoesNotContain("interstitial shown", game.Run("click Interstitial"));
    }

    [Fact]
    public void ACompletedRevivePurchaseStoresTenAndUsesOne()
    {
        using var game = new Game();
        // Game.Right takes the hole onto the bombs, and 40 frames is enough for the revive window
        // to open.
        game.Run("click TapToStart", Game.Right, "frames 40");
        Assert.True(Game.Shown("RewiveWindow"));
        AdsManager.instance.OnPurchaseComplete(AdsManager.productIDRevive);
        // The purchase grants ten revives and spends one on the spot, leaving 9 saved, closing the
        // window and clearing lose.
        Assert.Equal(9, PlayerPrefs.GetInt("premiumRevive"));
        Assert.False(Game.Shown("RewiveWindow"));
        Assert.False(Admins.ads.lose);
        game.Run("frames 250");
        Assert.False(Game.Shown("LoseUI"));
        game.Run("key R", "frames 1");
        var rewive = Object.FindObjectOfType<Rewive>();
        // After a reload the revive panel offers to use a stored revive instead of buying one, and
        // shows the remaining count.
        Assert.True(rewive.useRevive.activeSelf && !rewive.buyRevive.activeSelf);
        Assert.Equal("9", rewive.txt.text);
    }

    [Fact]
    public void DeveloperKeys()
    {
        using var game = new Game();
        var admins = Admins.ads;
        game.Run("key R", "frames 1");
        Assert.NotSame(admins, Admins.ads);
        game.Run("key P");
        Assert.NotNull(Game.Find("plusScore(Clone)"));
        Assert.Contains("AudioSource Main Camera: play", game.Run("key L"));
        game.Run("key M");
        Assert.Equal(1, PlayerPrefs.GetInt("crystals"));
        Assert.Equal("1", Game.Text("Crystals"));
        game.Run("click Play", "frames 5", "key C", "frames 1");
        // "click Play", a few frames, then C must leave the active scene at build index 0.
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        game.Run("key A");
        // A clears both the crystal and the level keys, not just zeroes them.
        Assert.False(PlayerPrefs.HasKey("crystals") || PlayerPrefs.HasKey("level"));
    }

    [Fact]
    public void TheShopMarksWhatTheCrystalsBuy()
    {
        using var game = new Game();
        Assert.False(Game.Shown("BuyMark"));
        game.Run("key M", "key R", "frames 1");
        // With one crystal saved, the reloaded shop activates the mark (first child) on Item1 but
        // not on Item5.
        Assert.True(Game.Find("Item1").transform.GetChild(0).gameObject.activeSelf);
        Assert.False(Game.Find("Item5").transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void DebugListings()
    {
        using var game = new Game();
        Assert.Contains("Main Camera@@", game.Run("click ListObjects"));
        var animations = game.Run("click ListAnimations");
        // The listing output tags every animation name with the same suffix, so a plain Contains
        // finds each entry.
        Assert.Contains("Rewive￥￥￥￥", animations);
        Assert.Contains("Bonus￥￥￥￥", animations);
        Assert.Equal("点击开始游戏", Game.Text("Level (1)"));
        Assert.Contains("TMPText//////", game.Run("click HideTMP"));
        Assert.False(Game.Shown("TMPText"));
    }

    [Fact]
    public void TimedEffectsEndOnTime()
    {
        using var game = new Game();
        // The plusScore effect still exists after 45 frames and is gone by frame 55.
        game.Run("key P", "frames 45");
        Assert.NotNull(Game.Find("plusScore(Clone)"));
        game.Run("frames 10");
        Assert.Null(Game.Find("plusScore(Clone)"));

        // CubeAdd scales the score text to 1.4; CollisionLerp and LevelBased each ease it back by a tenth a frame.
        var score = Game.Find("Score").transform;
        score.localScale = Vector3.one * 1.4f;
        game.Run("frames 10");
        // If each step closes a tenth of the gap, ten frames take the 0.4 excess to 0.4 × 0.9^20 ≈
        // 0.05, which lands below the 1.08 bound.
        Assert.InRange(score.localScale.x, 1.0f, 1.08f);

        var camera = Game.Find("Main Camera").transform;
        var rest = camera.localPosition;
        game.Run("click TapToStart", Game.Right);
        Assert.NotNull(Game.Find("Particles(Clone)"));
        float shaken = 0;
        // Run returns a string and never null, so the conditional only advances one frame before
        // the camera position is read. The loop keeps the largest offset from rest seen in 60
        // frames.
        for (int i = 0; i < 60; i++) shaken = System.Math.Max(shaken, Vector3.Distance(rest, game.Run("frames 1") == null ? rest : camera.localPosition));
        Assert.True(shaken > 0.05f);
        // The shake must finish exactly at the rest position, and the hit particles must be
        // destroyed by then.
        Assert.Equal(rest.ToString(), camera.localPosition.ToString());
        Assert.Null(Game.Find("Particles(Clone)"));
    }
}
