/*
 * Pairs a key code with a Run delegate in a fluent holder whose setters each return the same
 * instance for chaining. Creat returns a fresh instance rather than configuring this one, so
 * calling it needs an existing instance.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class MyActionHandler
    {

        public KeyCode keyCode;

        public Run keycodeRun;


        public KeyCode currentKey { get { return keyCode; } }

        public Run currentAction { get { return keycodeRun; } }


        public MyActionHandler Creat()
        {
            return new MyActionHandler();
        }
        public MyActionHandler BindingKeyValue(KeyCode key, Run value)
        {
            // BindingKeyValue sets both fields; ReplaceKey and ReplaceValue each change one field
            // and keep the other.
            this.keyCode = key;
            this.keycodeRun = value;
            return this;
        }


        public MyActionHandler ReplaceKey(KeyCode key)
        {
            this.keyCode = key;
            return this;
        }

        public MyActionHandler ReplaceValue(Run value)
        {
            this.keycodeRun = value;
            return this;
        }

    }
}
