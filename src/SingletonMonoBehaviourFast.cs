using UnityEngine;
using System;
using System.Collections;

public abstract class SingletonMonoBehaviourFast<T> : MonoBehaviour where T : SingletonMonoBehaviourFast<T> {

	protected static T instance;

	/// <summary>
	/// Lazily looks up the component of type T in the scene.
	/// </summary>
	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				Type t = typeof(T);
				instance = (T)FindObjectOfType(t);
				if (instance == null)
				{
					Debug.LogWarning(string.Format("{0} is not found",t.Name));
				}
			}
			return instance;
		}
	}

	protected virtual void Awake()
	{
		CheckInstance();
	}

	protected bool CheckInstance()
	{
		if (instance == null)
		{
			instance = (T)this;
			return true;
		}
		else if (Instance == this)
		{
			return true;
		}
		Destroy(this);
		return false;
	}

	/// <summary>
	/// Runs action on the next frame, through a coroutine of the instance.
	/// </summary>
	public static void CallWaitForOneFrame(Action action)
	{
		Instance.StartCoroutine(DoCallWait(null, action));
	}

	/// <summary>
	/// Runs action after seconds, through a coroutine of the instance.
	/// </summary>
	public static void CallWaitForSeconds(float seconds, Action action)
	{
		Instance.StartCoroutine(DoCallWait(new WaitForSeconds(seconds), action));
	}

	static IEnumerator DoCallWait(object wait, Action action)
	{
		yield return wait;
		action();
	}
}
