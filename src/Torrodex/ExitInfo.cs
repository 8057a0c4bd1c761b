/*
 * Holds a single int code, which is 0 until assigned.
 */
using UnityEngine;

namespace Torrodex
{
    public class ExitInfo
    {
        public int code;
    }
}
