/*
 * While active, calls SceneRenderer.SetResolution(8, 8) and enables the audio distortion,
 * high-pass and low-pass filters found in the scene. Stop resets the resolution and disables the
 * filters again. The filters are looked up once in Start, so filters created after that are not
 * affected.
 */
namespace fuckyoumoments
{
    using System.Collections.Generic;
    using UnityEngine;

    public class PixelFuck : AbstractFuckyouMoment
    {
        private List<Behaviour> m_audioFilters;

        public override FuckyouType Type
        {
            get
            {
                return FuckyouType.Pixelized;
            }
        }

        public override void Awake()
        {
        }

        public override void Start()
        {
            m_audioFilters = new List<Behaviour>();
            m_audioFilters.Add(Object.FindObjectOfType<AudioDistortionFilter>());
            m_audioFilters.Add(Object.FindObjectOfType<AudioHighPassFilter>());
            m_audioFilters.Add(Object.FindObjectOfType<AudioLowPassFilter>());
        }

        public override void Update()
        {
        }

        public override void Activate()
        {
            base.Activate();

            SceneRenderer.Instance.SetResolution(8, 8);

            foreach (var f in m_audioFilters)
            {
                f.enabled = true;
            }
        }

        public override void Stop()
        {
            base.Stop();

            SceneRenderer.Instance.ResetResolution();

            foreach (var f in m_audioFilters)
            {
                f.enabled = false;
            }
        }
    }
}
