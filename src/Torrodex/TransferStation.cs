/*
 * Data holders. TransferStation, FollowInfo, CancelFollowInfo and MyFollowInfo derive from
 * MonoSingleton, so each exists once as a scene component and its fields act as state shared by
 * every reader of instance. Teacherinfo, TeacherVideo, CourseClass and MyFollowChlids are plain
 * classes.
 */
using UnityEngine;

namespace Torrodex
{
    
       public class TransferStation: Develop.MonoSingleton<TransferStation> 
        {
            public string name = string.Empty;
            public string thumb = string.Empty;
            /// <summary>
            /// detail starts as the literal "as" rather than empty.
            /// </summary>
            public string detail = "as";
            public string url = string.Empty;
            /// <summary>
            /// Coun and count are two distinct fields.
            /// </summary>
            public int Coun;							    
            public int PCount;
            public int count;
            public int follow;
            public string v_name = string.Empty;
            public int click_count;
            public int cu_id;
            public string addtime = string.Empty;
            public string info = string.Empty;
            public int type;
            public int teacherId;
            public string resume;
            /// <summary>
            /// isCollection and isAtt start false and keep whatever value was last assigned while
            /// the component lives.
            /// </summary>
            public bool isCollection;
            public int vr;
            public int vip;
            public int free;
            public bool isAtt;
        }

        public class Teacherinfo
        {
            public string name = string.Empty;
            public string thumb = string.Empty;
            public string detail = "as";
            public int Coun;
            public int PCount;
            public int count;
            public int follow;
            public int code;
            /// <summary>
            /// Childs starts as an empty list, so entries can be added without a null check.
            /// </summary>
            public System.Collections.Generic.List<TeacherVideo> Childs = new System.Collections.Generic.List<TeacherVideo>();
        }


        public class TeacherVideo
        {
            public string url;
            public string v_name;
            public string v_thumb;
            public int click_count;
            public int cu_id;
            public string addtime;
            public string info;
            public int type;
            public int vip;
            public int free;
            public int vr;
            /// <summary>
            /// longtime is a string here, while PersonalInfo declares longtime as an int.
            /// </summary>
            public string longtime;
        }

        public class CourseClass
        {
            public string s_id;
            public string s_name;
        }
        public class FollowInfo : Develop.MonoSingleton<FollowInfo> 
        {
            public int code;
            /// <summary>
            /// res starts empty; code is 0 until assigned.
            /// </summary>
            public string res = string.Empty;
        }

        public class CancelFollowInfo : Develop.MonoSingleton<CancelFollowInfo> 
        {
            public int code;
        }

        public class MyFollowInfo:Develop.MonoSingleton<MyFollowInfo>
        {
            public int Count;
            public int PCount;
            /// <summary>
            /// Childs holds MyFollowChlids entries and starts empty.
            /// </summary>
            public System.Collections.Generic.List<MyFollowChlids> Childs = new System.Collections.Generic.List<MyFollowChlids>();
        }

        public class MyFollowChlids
        {
            public string name;
            public string thumb;
            public int teacher_id;
        }
    
}
