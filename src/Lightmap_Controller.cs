/*
 * Switches the level's lighting between named entries, each a day or night setup made of its own
 * objects. Loading an entry turns the other entries' objects off and its own on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Lightmap_Controller : Singleton<Lightmap_Controller>, IDestroyable
{
    public enum _LigtmapType
    {
        Day,
        Night
    }

    [Serializable]
    public class Lightmap
    {
        public string Name;
        public _LigtmapType LightmapType;
        public List<GameObject> Objects = new List<GameObject>();
    }

    public List<Lightmap> Lightmaps = new List<Lightmap>();

    public void LoadLM(int n)
    {
        for (int i = 0; i < Lightmaps.Count; i++)
        {
            if (i != n)
                Lightmaps[i].Objects.ForEach(query => query.SetActive(false));
        }
        Lightmaps[n].Objects.ForEach(query => query.SetActive(true));
    }

    public void LoadLM(string name)
    {
        LoadLM(Lightmaps.FindIndex(query => query.Name == name));
    }
}
