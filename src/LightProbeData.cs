/*
 * ScriptableObject asset holding one LightProbes reference, created from the asset menu.
 */
using System;
using UnityEngine;

[Serializable]
[CreateAssetMenu]
public class LightProbeData : ScriptableObject
{
   public LightProbes probes;
}
