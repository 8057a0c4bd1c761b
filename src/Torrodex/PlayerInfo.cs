/*
 * Plain holder of a player's account fields; thumb, nick_name and token start empty, while phone
 * and msg stay null until assigned.
 */
using UnityEngine;

namespace Torrodex
{
    public class PlayerInfo 
    {
        public int type;
        public int user_id;
        public string thumb = string.Empty;
        public string nick_name = string.Empty;
        public double money;
        public double integral;
        public int vip_time;
        public string phone;
        public int code;
        public string token = string.Empty;
        public string msg;
    }
}
