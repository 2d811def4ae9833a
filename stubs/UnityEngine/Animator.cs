// Stand-in for Unity's Animator (UnityEngine): keeps the played state and its time; sends the clip's end event from HostTable.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
    }

    public class Animator : Behaviour
    {
        private string state;
        private float elapsed;
        private float length;
        private bool ended;

        // normalizedTime left out (-Infinity): a state that is still playing goes on; otherwise it starts from 0.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (stateName == state && !ended) return;
                normalizedTime = 0f;
            }
            state = stateName;
            length = HostTable.ClipLength != null ? HostTable.ClipLength(gameObject, stateName) : 0.5f;
            elapsed = normalizedTime * length;
            // A jump to the end (e.g. normalizedTime 1) does not fire the end event.
            ended = normalizedTime >= 1f;
        }

        public void PlayInFixedTime(string stateName)
        {
            Play(stateName);
        }

        // A trigger moves to the state of that name here.
        public void SetTrigger(string name)
        {
            Play(name);
        }

        // Host helper: the state still playing, or null.
        public string PlayingState
        {
            get { return ended ? null : state; }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info = new AnimatorStateInfo();
            if (state != null) info.normalizedTime = length > 0f ? elapsed / length : 1f;
            return info;
        }

        private void Update()
        {
            if (state == null || !enabled) return;
            elapsed += Time.deltaTime;
            if (ended || elapsed < length) return;
            ended = true;
            string message = HostTable.ClipEndEvent != null ? HostTable.ClipEndEvent(gameObject, state) : null;
            if (message != null) gameObject.SendMessage(message);
        }
    }
}
