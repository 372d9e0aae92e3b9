// Stand-in for the GemMine.EasyEasing asset, which no registry serves: MoveTo and ValueTo run as a Tween component
// on the eased object, which the player loop updates each frame, with the "Linear" and "easeOutBounce" curves.
using System;
using System.Collections;
using UnityEngine;

namespace GemMine.EasyEasing
{
    public static class easyEasing
    {
        /// <summary>Name/value pairs, in that order.</summary>
        public static Hashtable Params(params object[] args) {
            Hashtable table = new Hashtable();
            for (int i = 0; i + 1 < args.Length; i += 2) {
                table[args[i]] = args[i + 1];
            }
            return table;
        }

        /// <summary>Moves the object from where it is now to "position".</summary>
        public static void MoveTo(GameObject target, Hashtable args) {
            Vector3 from = target.transform.position, to = (Vector3)args["position"];
            Start(target, args, eased => target.transform.position = from + (to - from) * eased);
        }

        /// <summary>Sends a float going from "from" to "to" to "onUpdate" on "onUpdateTarget" each frame.</summary>
        public static void ValueTo(GameObject target, Hashtable args) {
            float from = Convert.ToSingle(args["from"]), to = Convert.ToSingle(args["to"]);
            Start(target, args, eased => ((GameObject)args["onUpdateTarget"]).SendMessage((string)args["onUpdate"], from + (to - from) * eased));
        }

        private static void Start(GameObject target, Hashtable args, Action<float> apply) {
            Tween tween = target.AddComponent<Tween>();
            tween.args = args;
            tween.apply = apply;
            tween.duration = Convert.ToSingle(args["duration"]);
        }

        /// <summary>The share of the way done at time t (0 to 1) on the named curve.</summary>
        public static float Ease(string easeType, float t) {
            if (easeType != "easeOutBounce") return t;
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
            if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
            return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
        }
    }

    /// <summary>One running ease over "duration" seconds; at the end "onComplete" is sent to "onCompleteTarget".</summary>
    public class Tween : MonoBehaviour
    {
        public Hashtable args;
        public Action<float> apply;
        public float duration;
        private float elapsed;

        void Update() {
            elapsed += Time.deltaTime;
            float t = Math.Min(elapsed / duration, 1);
            apply(easyEasing.Ease((string)args["easeType"], t));
            if (t < 1) return;
            Destroy(this);
            if (args["onComplete"] != null) {
                ((GameObject)args["onCompleteTarget"]).SendMessage((string)args["onComplete"]);
            }
        }
    }
}
