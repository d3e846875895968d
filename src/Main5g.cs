/*
 * Declares an empty MonoBehaviour that adds no fields or behaviour.
 */
using UnityEngine;
using System.Security.Cryptography;




public class Main5g : MonoBehaviour
{
}
