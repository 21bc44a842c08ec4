/*
 * A MonoBehaviour with no members; attaching it adds no behaviour.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Boomlagoon.JSON;
using TMPro;

using Random = UnityEngine.Random;

public class ShopGoodsInfo : MonoBehaviour 
{
    
}
