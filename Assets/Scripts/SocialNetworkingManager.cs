/*
 * Component holding one static MenuDeath reference, shared across all instances.
 */
using UnityEngine;

public class SocialNetworkingManager : MonoBehaviour
{
    public static IxvaLia.MenuDeath menuInstance;
}
