// Stand-in for the Unity engine: the UnityEngine namespace the game's scripts are written against.
namespace UnityEngine { }
