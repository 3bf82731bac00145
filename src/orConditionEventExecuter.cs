/*
 * Base for actions fired by condition events; Awake forwards to _Awake, and callers invoke
 * Execute.
 */
using UnityEngine;

namespace Origin
{
    public abstract class orConditionEventExecuter : MonoBehaviour
    {

        void Awake()
        {
            _Awake();
        }

        protected abstract void _Awake();

        public abstract void Execute();
    }
}
