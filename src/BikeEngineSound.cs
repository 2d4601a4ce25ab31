/*
 * Drives engine audio from the vertical input axis. Pushing forward plays one random gas clip and
 * eases volume and pitch up toward the engine values. Releasing eases them back to idle volume and
 * pitch 1.
 */
using System;
using UnityEngine;

[Serializable]
public class BikeEngineSound : MonoBehaviour
{
	public AudioClip[] GasSounds;

	public float EngineVolume = 1f;

	public float IdleVolume = 0.5f;

	public float EnginePitch = 1.5f;

	public float PitchUp = 10f;

	public float PitchDown = 10f;

	public AudioSource GasAudio;

	public AudioSource EngineAudio;

	public bool bGas = true;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if (Input.GetAxis("Vertical") > 0f)
		{
			// bGas lets the gas clip play once per press; it is reset only when the axis drops to
			// zero or below.
			if (bGas)
			{
				bGas = false;
				GasAudio.clip = GasSounds[UnityEngine.Random.Range(0, GasSounds.Length)];
				GasAudio.Play();
			}
			EngineAudio.volume = Mathf.Lerp(EngineAudio.volume, EngineVolume, Time.deltaTime * PitchUp);
			EngineAudio.pitch = Mathf.Lerp(EngineAudio.pitch, EnginePitch, Time.deltaTime * PitchUp);
		}
		if (Input.GetAxis("Vertical") <= 0f)
		{
			bGas = true;
			EngineAudio.volume = Mathf.Lerp(EngineAudio.volume, IdleVolume, Time.deltaTime * PitchDown);
			EngineAudio.pitch = Mathf.Lerp(EngineAudio.pitch, 1f, Time.deltaTime * PitchDown);
		}
	}
}
