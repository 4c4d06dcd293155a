// Stand-in for TextMeshPro: the UI text component that GameController.Test looks for; it keeps its text only.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text { get; set; } = "";
    }
}
