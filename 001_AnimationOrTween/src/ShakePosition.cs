/*
 * Jitters a transform's local position around a base point each frame until a countdown runs out,
 * then puts it back and runs the end callbacks. PlayShake records the current local position and
 * sets the countdown. Update moves the transform by a random offset and lowers the countdown, and
 * StopShake resets it. Setting ShakeDuration directly does not record a new base position.
 */
using System;
using UnityEngine;

public class ShakePosition : MonoBehaviour
{
	public float shakeAmount = 8.0f;
	public Transform objectTransform = null;
	public float shakeDuration = 0.0f;
	public float decreaseFactor = 1f;

	private Vector3 originalPos = Vector3.zero;
	public bool isOnceDelete = false;

	[SerializeField]
	private Action _shakeEnd;

	public void AddShakeEnd(Action act)
	{
		// Adds to the callbacks already registered, while SetShakeEnd replaces all of them.
		_shakeEnd += act;
	}

	public void SetShakeEnd(Action act)
	{
		_shakeEnd = act;
	}

	/// <summary>
	/// シェイク時の振動幅プロパティ
	/// </summary>
	public float ShakeAmount
	{
		get { return this.shakeAmount; }
		set { this.shakeAmount = value; }
	}

	/// <summary>
	/// シェイク秒数プロパティ
	/// </summary>
	public float ShakeDuration
	{
		get { return this.shakeDuration; }
		set { this.shakeDuration = value; }
	}

	/// <summary>
	/// MonoBehaviour.Awake()
	/// </summary>
	protected void Awake()
	{
		if (this.objectTransform == null)
		{
			this.objectTransform = this.GetComponent(typeof(Transform)) as Transform;
		}
	}

	/// <summary>
	/// 有効化時、シェイク秒数が残っていれば再生
	/// </summary>
	private void OnEnable()
	{
		// Restarts from the current position with the time left, so a shake that was disabled part
		// way through continues when enabled again.
		if (0.0f < this.shakeDuration)
		{
			this.PlayShake(this.shakeDuration);
		}
	}

	/// <summary>
	/// MonoBehaviour.Update()
	/// </summary>
	private void Update()
	{
		if (0.0f < this.shakeDuration)
		{
			// ランダムなベクトルの位置に振動
			this.objectTransform.localPosition = this.originalPos + UnityEngine.Random.insideUnitSphere * this.shakeAmount;

			float delta = UnityEngine.Time.deltaTime;
			// While timeScale is zero, deltaTime is zero, so unscaled time keeps the shake
			// counting down during a pause.
			if(delta <= 0.0f)
			{
				delta = UnityEngine.Time.unscaledDeltaTime;
			}

			// With decreaseFactor 2, a duration of 1 ends after about 0.5 real seconds.
			this.shakeDuration -= delta * this.decreaseFactor;

			if (this.shakeDuration <= 0f)
			{
				this.StopShake();
			}
		}
	}

	/// <summary>
	/// シェイク演出を再生
	/// </summary>
	/// <param name="duration">再生秒数</param>
	public void PlayShake(float duration)
	{
		if (this.objectTransform == null)
		{
			this.objectTransform = this.GetComponent(typeof(Transform)) as Transform;
		}
		// This is the base point for every random offset, and StopShake returns the transform to
		// it.
		this.originalPos = this.objectTransform.localPosition;
		this.shakeDuration = duration;
	}

	/// <summary>
	/// 演出再生中判定
	/// </summary>
	/// <returns>再生中ならtrue</returns>
	public bool IsPlay()
	{
		return 0f < this.shakeDuration;
	}

	/// <summary>
	/// シェイク演出を停止
	/// </summary>
	public void StopShake()
	{
		this.shakeDuration = 0.0f;
		this.objectTransform.localPosition = this.originalPos;
		if(this._shakeEnd != null)
		{
			this._shakeEnd();
		}
		if (isOnceDelete)
		{
			// Removes only this component; the GameObject stays.
			DestroyImmediate(this);
		}
	}
}
