/*
 * A generic singleton base for MonoBehaviours. Instance returns the cached component, or on first
 * use looks it up on the object tagged "Sprite" and logs a warning if it is absent.
 */
using UnityEngine;
using System;

public abstract class SingletonMonoBehaviourFast2<T> : MonoBehaviour where T : SingletonMonoBehaviourFast2<T> {
	protected static readonly string findTag = "Sprite";
	
	protected static T instance;
	
	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				Type t = typeof(T);
				var obj = GameObject.FindGameObjectWithTag(findTag);
				instance = obj == null ? null : (T)obj.GetComponent(t);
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
		// A second component of the same type destroys only itself, not its GameObject.
		Destroy(this);
		return false;
	}
}
