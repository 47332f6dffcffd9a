using UnityEngine;

/// <summary>
/// Base of the managers: Instance is the live T in the scene, looked up again once it is gone.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null) {
				instance = (T)FindObjectOfType(typeof(T));
				if (instance == null) {
					Debug.LogError(typeof(T) + " is nothing");
				}
			}
			return instance;
		}
	}
}
