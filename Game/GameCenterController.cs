/*
 * Keeps one instance alive across scene loads: the first to run Awake is marked DontDestroyOnLoad
 * and sets the static created flag, and any later copy destroys its own GameObject.
 */
using UnityEngine;
using System;

[System.Serializable]
public class GameCenterController : MonoBehaviour {

        /// <summary>
        /// Shared by all instances and never reset in this class, so the flag stays true even after
        /// the first instance is destroyed.
        /// </summary>
        [System.NonSerialized]
	public static bool created = false;

	public GameCenterController()
	{
	}

        static GameCenterController()
        {
        }

        public virtual void Awake()
        {
                if (!created)
                {
                        DontDestroyOnLoad(gameObject);
                        created = true;
                }
                else Destroy(gameObject);
        }

	public virtual void Start()
	{
	}

	public virtual void GC_LogIn()
	{
	}

	public virtual void GC_LogOut()
	{
	}

	public virtual void GC_Leaderboards()
	{
	}

	public virtual void GC_Achievements()
	{
	}

	public virtual void GC_PostLeaderboard()
	{
	}

	public virtual void GC_PostAchievement(String ID)
	{
	}
}
