/*
 * Sends a named custom event to Unity Analytics, with or without parameters; an exception is
 * logged with an [Analytics] prefix and not rethrown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

namespace Toolbox
{
	public class UnityAnalytics : MonoBehaviour
    {
        #region Common

        /// <summary>
        /// A null dictionary selects the name-only overload.
        /// </summary>
        internal static void SendEvent(string eventName, Dictionary<string, object> eventData = null)
        {
            try
            {
                if (eventData == null)
                {
                    Analytics.CustomEvent(eventName);
                }
                else
                {
                    Analytics.CustomEvent(eventName, eventData);
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("[Analytics]: " + ex.Message);
            }
        }

        #endregion
    }
}
