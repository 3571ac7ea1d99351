using UnityEngine;

namespace CommonWorkFlow
{
    /// <summary>
    /// 相机震动（挂在 Main Camera 上）
    /// shake(level) shakes the camera's position a little for a short time, then puts it back.
    /// The shake is an offset on top of the camera's place; if the camera is set anew meanwhile
    /// (DropCameraScroll moves it), the new place is kept.
    /// </summary>
    public class ShakeCamera : MonoBehaviour
    {
        /// <summary>
        /// 震动时长（秒）
        /// </summary>
        public float shakeDuration = 0.25f;

        /// <summary>
        /// 每级震动的幅度
        /// </summary>
        public float shakeAmount = 0.1f;

        private float _mShakeTime;
        private float _mShakeLevel;
        private Vector3 _mOffset = Vector3.zero;
        private Vector3 _mShakenPosition;

        /// <summary>
        /// 开始震动，level 越大幅度越大
        /// </summary>
        public void shake(float level)
        {
            _mShakeLevel = level;
            _mShakeTime = shakeDuration;
        }

        private void Update()
        {
            if (_mShakeTime <= 0f && _mOffset == Vector3.zero) return;

            // take the last offset away first (unless the camera was set anew meanwhile: then it has none)
            RemoveOffset();

            if (_mShakeTime <= 0f) return;
            _mShakeTime -= Time.deltaTime;
            if (_mShakeTime <= 0f)
            {
                _mShakeTime = 0f;
                return;
            }

            // dies down over the shake; a fixed wobble, so no random numbers are drawn
            float strength = shakeAmount * _mShakeLevel * (_mShakeTime / shakeDuration);
            float phase = _mShakeTime * 60f;
            _mOffset = new Vector3(Mathf.Sin(phase) * strength, Mathf.Cos(phase * 1.3f) * strength, 0f);
            transform.position += _mOffset;
            _mShakenPosition = transform.position;
        }

        private void RemoveOffset()
        {
            if (transform.position == _mShakenPosition) transform.position -= _mOffset;
            _mOffset = Vector3.zero;
        }
    }
}
