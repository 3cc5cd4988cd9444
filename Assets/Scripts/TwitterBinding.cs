using System.Security.Cryptography;
using UnityEngine;


public class TwitterBinding
{
}
