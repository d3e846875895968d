using UnityEngine;
using Windows;
using Returnsocket;
using Kernel;
using Assets.Script.Common;

/// <summary>
/// This class has no members.
/// </summary>
public class sdk5gLogin : MonoBehaviour {
}
