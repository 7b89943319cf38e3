/*
 * Wraps a callback together with the Arguments it is later invoked with; Action passes the stored
 * arguments, which stay null when the constructor was given none.
 */
using UnityEngine;

namespace App.Util
{
    public class ActionEvent : Object
    {
        bool isInit = false;
        System.Action<Arguments> action = null;
        Arguments arguments;

        public ActionEvent(System.Action<Arguments> action, Arguments arguments = null)
        {
            isInit = true;
            this.action = action;
            this.arguments = arguments;
        }

        public bool IsInit()
        {
            return isInit;
        }

        public void Action()
        {
            action(arguments);
        }
    }
}
