/*
 * Holds an Action with two float timing fields and a Destroyed flag, with no logic of its own.
 */
using System;

namespace DorraTec.Client
{
    public class RepeatAction
    {
        public Action Action;
        public float Seconds;
        public float Elapsed;
        public bool Destroyed;
    }
}
