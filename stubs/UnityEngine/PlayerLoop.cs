// Stand-in for the Unity engine (UnityEngine): the player loop that the engine runs, which the
// start program and the tests drive instead. Not part of Unity's API.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		const float frameTime = 1/60.0f;
		static readonly List<(GameObject go, float timeLeft)> dying = new List<(GameObject, float)>();

		/// <summary>
		/// Empties the scene for a new start.
		/// </summary>
		public static void Clear(){
			GameObject.live.Clear();
			dying.Clear();
			GUI.drawn.Clear();
			Input.released = false;
		}

		/// <summary>
		/// One frame: Start for each behaviour that has not had it, then Update for each, then the
		/// GUI is drawn anew by OnGUI. A behaviour added during the frame starts in the next one.
		/// </summary>
		public static void Frame(float deltaTime){
			Time.deltaTime = deltaTime;
			MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
			foreach(MonoBehaviour behaviour in behaviours.Where(b => !b.started)){
				behaviour.started = true;
				call(behaviour, "Start");
			}
			foreach(MonoBehaviour behaviour in behaviours){
				call(behaviour, "Update");
			}
			Input.released = false;
			GUI.drawn.Clear();
			foreach(MonoBehaviour behaviour in behaviours){
				call(behaviour, "OnGUI");
			}
			for(int i=dying.Count-1;i>=0;i--){
				dying[i] = (dying[i].go, dying[i].timeLeft - deltaTime);
				if(dying[i].timeLeft <= 0){
					GameObject.live.Remove(dying[i].go);
					dying.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Runs that many seconds of frames at 60 a second.
		/// </summary>
		public static void Run(float seconds){
			for(int i=(int)System.Math.Round(seconds*60);i>0;i--){
				Frame(frameTime);
			}
		}

		/// <summary>
		/// A release of the left button at screen pixel x,y (origin bottom-left), in one frame.
		/// </summary>
		public static void Tap(float x, float y){
			Input.released = true;
			Input.mousePosition = new Vector3(x,y,0);
			Frame(frameTime);
		}

		internal static void destroyLater(GameObject go, float t){
			dying.Add((go, t));
		}

		static void call(MonoBehaviour behaviour, string message){
			MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic, System.Type.EmptyTypes);
			if(method != null){
				method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
		}
	}
}
