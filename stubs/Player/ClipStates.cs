// Stand-in for an Animator Controller's entry state, and for clips that switch their own object off.
using UnityEngine;

namespace Player
{
    public class ClipStates : MonoBehaviour
    {
        public string entry;

        void OnEnable()
        {
            Animator anim = GetComponent<Animator>();
            if (anim != null && !string.IsNullOrEmpty(entry)) anim.Play(entry, 0, 0f);
        }

        void HideSelf()
        {
            gameObject.SetActive(false);
        }
    }
}
