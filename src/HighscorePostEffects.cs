/*
 * Gives the highscore screen a randomly pulsing fisheye and vignette. Each period picks rand in
 * [-1, 1]. During the period, Update lerps the effect strengths toward targets offset by rand. The
 * lerp factor and the next period length both scale with the absolute value of rand.
 * ExchangeAbsRandWithFixValue replaces the random value with a fixed one from the next period on.
 */
using System;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class HighscorePostEffects : MonoBehaviour
{
	private static HighscorePostEffects instance;

	public float lerpSpeed = 3;
	public float rate = 0.7f;
	public float strengthFE = 0.03f;
	public float strengthVignette = 1.5f;
	private float currentRate;
	private Fisheye fisheye;
	private VignetteAndChromaticAberration vignette;
	private float originalStrengthYFE;
	private float originalStrengthV;
	private float fakeAbsRand = 0;

	public static HighscorePostEffects Instance
	{
		get
		{
			return instance;
		}
	}

	public void ExchangeAbsRandWithFixValue (float value)
	{
		fakeAbsRand = value;
	}

	void Awake()
	{
		instance = this;
	}

    void Start()
    {
       fisheye = GetComponent<Fisheye>();
	   originalStrengthYFE = fisheye.strengthY;
       vignette = GetComponent<VignetteAndChromaticAberration>();
	   // The vignette baseline is a fixed 1.7 rather than a value read from the component.
	   originalStrengthV = 1.7f;
	   currentRate = rate;
    }

    private float current;
    private float rand;
	private float absRand;
    void Update()
    {
	   // At start rand and absRand are 0, so the lerp factor is 0 and nothing changes during the
	   // first rate seconds.
	   if(current < currentRate)
		{
			current += Time.deltaTime;
			fisheye.strengthY = Mathf.Lerp(fisheye.strengthY, originalStrengthYFE + rand * strengthFE, Time.deltaTime * lerpSpeed * absRand);
		   	vignette.axialAberration = Mathf.Lerp(vignette.axialAberration, originalStrengthV + rand * strengthVignette, Time.deltaTime * lerpSpeed * absRand);
		   	vignette.blur = Mathf.Lerp(vignette.blur, 0.01f + absRand * 0.3f , Time.deltaTime * lerpSpeed * absRand);
		}
	   else
		{
			current = 0;
			rand = UnityEngine.Random.Range(-1.0f, 1.0f);
			absRand = Mathf.Abs(rand);

			// A fixed value replaces both numbers. GetScore uses 11, which gives a large lerp
			// factor and a period of 0.7*11+0.1 = 7.8 seconds.
			if(fakeAbsRand != 0)
			{
				rand = absRand = fakeAbsRand;
			}

			// For example, rate 0.7 and absRand 0.5 give 0.45 seconds. The 0.1 keeps every period
			// longer than zero.
			currentRate = rate * absRand + 0.1f;
		}
    }
}
