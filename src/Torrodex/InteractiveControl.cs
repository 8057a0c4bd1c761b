/*
 * Result holders built on MonoSingleton, so each is reached through its instance getter and lives
 * as one component, created on a new GameObject when none exists. MyCollectionChilds is a plain
 * class for the entries in MyCollection's list.
 */
using System.Collections.Generic;
using Develop;
using UnityEngine;

namespace Torrodex
{
    public class VCharging : MonoSingleton<VCharging>
    {
        public int code;
    }

    public class Collection : MonoSingleton<Collection>
    {
        public int code;
    }

    public class CancelCollection : MonoSingleton<CancelCollection>
    {
        public int code;
        /// <summary>
        /// Code is a separate field from code, since C# names are case-sensitive.
        /// </summary>
        public int Code;
    }

    public class DataTemplate : MonoSingleton<DataTemplate>
    {
        public int currChild = 0;
    }

    public class MyCollection : MonoSingleton<MyCollection>
    {
        public int Count;
        public int PCount;
        public List<MyCollectionChilds> Childs = new List<MyCollectionChilds>();
    }

    public class MyCollectionChilds
    {
        public string v_name;
        public string url;
        public int cu_id;
        public string v_thumb;
        public string info;
        public int click_count;
        public int free;
    }
}
