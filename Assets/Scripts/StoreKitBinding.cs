using AOT;
using UnityEngine;

public class StoreKitBinding
{

}
