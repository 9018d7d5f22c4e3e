using UnityEngine;

namespace WelbeLix
{
    // The wheel's pointer: it flaps as the sectors pass under it, at anim_speed (set by the wheel from its turning speed).
    public class Arrow : MonoBehaviour
    {
        public float anim_speed;

        [SerializeField] private float amplitude = 15f;
        [SerializeField] private float flapsPerSecond = 4f;

        private float phase;

        private void Update()
        {
            phase += Time.deltaTime * anim_speed * flapsPerSecond * 2f * Mathf.PI;
            transform.localEulerAngles = new Vector3(0f, 0f, Mathf.Sin(phase) * amplitude);
        }
    }
}
