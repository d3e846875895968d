using UnityEngine;
using System.Security.Cryptography;
using Assets.Script.Common;

/// <summary>
/// This class has no members.
/// </summary>
public class Sdk91 : MonoBehaviour
{
}
