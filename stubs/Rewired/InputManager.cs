// Stand-in for Rewired (Rewired.InputManager): the scene component whose Awake makes ReInput ready;
// it carries the input data (players, actions, map categories). Plain, headless; see README.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public class InputManager : MonoBehaviour
    {
        /// <summary>Number of players; player 0 owns the keyboard.</summary>
        public int playerCount = 1;

        /// <summary>Every action name; any other name is an error when read.</summary>
        public List<string> actions = new List<string>();

        /// <summary>The actions (of <see cref="actions"/>) whose maps are in the "UI" category; all
        /// others are in "Default".</summary>
        public List<string> uiActions = new List<string>();

        /// <summary>
        /// The first manager stays across scene loads and owns ReInput; a later one removes itself.
        /// </summary>
        void Awake()
        {
            if (ReInput.isReady)
            {
                Destroy(gameObject);
                return;
            }
            DontDestroyOnLoad(gameObject);
            ReInput.Initialize(this);
        }
    }
}
