/*
 * Keeps one instance across scene loads; any later copy destroys its own GameObject in Awake, and
 * Instance returns the survivor.
 */
using UnityEngine;

public class TransitionRootST : MonoBehaviour
{
		private static TransitionRootST instance = null;

		public static TransitionRootST Instance {
				get{ return instance;}
		}

		public TransitionRootST ()
		{

		}

		private void Awake ()
		{
				SingletonAwakeCall ();
				DontDestroyOnLoad (gameObject);
		}

		private void SingletonAwakeCall ()
		{
				if (instance != null && instance != this) {
						Destroy (gameObject);
				} else {
						instance = this;
				}
		}
}
