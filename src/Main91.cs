using UnityEngine;
using Windows;
using Assets.Script.Common;

/// <summary>
/// This class has no members.
/// </summary>
public class Main91 : MonoBehaviour
{
}
