/*
 * Enables the main camera's Grayscale effect while the moment is active and disables it on Stop.
 * The effect is fetched in Start, so Activate needs Start to have run first.
 */
namespace fuckyoumoments
{
    using UnityEngine;
    using UnityStandardAssets.ImageEffects;

    public class BlackAndWhiteFuck : AbstractFuckyouMoment
    {
        private Grayscale grayscaleEffect;

        public override FuckyouType Type
        {
            get
            {
                return FuckyouType.BackAndWhite;
            }
        }

        public override void Awake()
        {
        }

        public override void Start()
        {
            this.grayscaleEffect = MainCamera.Instance.GetComponent<Grayscale>();
        }

        public override void Update()
        {
        }

        public override void Activate()
        {
            base.Activate();

            this.grayscaleEffect.enabled = true;
        }

        public override void Stop()
        {
            base.Stop();

            this.grayscaleEffect.enabled = false;
        }

    }
}
