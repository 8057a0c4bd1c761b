/*
 * Plain holder of a video's fields, with its strings starting empty. The explicit object base adds
 * nothing beyond any other class.
 */
using UnityEngine;

namespace Torrodex
{
    public class VideoInfo : object
    {
        public string url = string.Empty;
        public string v_name = string.Empty;
        public string addtime = string.Empty;
        public string info = string.Empty;
        public string v_thumb = string.Empty;
        public int cad;
        public int click_count;
        public int cu_id;
    }

}
