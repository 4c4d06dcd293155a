// Stand-in for the Presage (Ogury) ads SDK: LevelBased names its namespace and calls nothing in it.
namespace PresageLib { }
