/*
 * Relays animation events from a pet model to sound, effects and its controlling script. The
 * public methods play one-shot clips on the AudioSource that RequireComponent guarantees, spawn a
 * hit effect, toggle weapon or trail renderers, or forward a named message up the hierarchy with
 * SendMessageUpwards. Trail and weapon visibility is driven by short coroutines that hide things
 * again after a fixed delay. Start hides the weapons when AutoHideWeapons is set and clears every
 * trail, so the model begins without either showing.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
[RequireComponent (typeof (AudioSource))]
//############
//Animation Functions
//############
public class AnimationEvents : MonoBehaviour {
       
	public Transform hitFX;
    public GameObject[] Weapons;
    public Transform[] TargetFX;
    public TrailRenderer[] TrailFX;
    public bool AutoHideWeapons = true;
    public AudioClip Hit;
    public AudioClip Miss;
    public AudioClip Special;
    public AudioClip Projectile;
    
    /// <summary>
    /// Found by name in Start and used only by CameraShake.
    /// </summary>
    GameObject CameraNode;

 	public void Start () {
 	    if (Weapons[0] != null && AutoHideWeapons) {
            HideWeapons();
 	    }
        
        if (TrailFX[0] != null) {
            for (int i = 0; i < TrailFX.Length; i++) {
                StartCoroutine( TrailOff(i) );
            }
        }
        
        CameraNode = GameObject.Find("CameraNode");
     }
     
    //Trails
    public IEnumerator TrailOn (int TrailValue) {
        // A half-second trail length makes the trail visible; TrailOff is chained one second later
        // to clear it again.
        TrailFX[TrailValue].time = .5f;
        TrailFX[TrailValue].active = true;        
        yield return new WaitForSeconds(1);
        StartCoroutine( TrailOff(TrailValue) );          
    }
    
    public IEnumerator TrailOff (int TrailValue) {     
        // Setting the time to 0 clears the trail at once; the object is disabled two seconds
        // later, unless TrailOn has shown it again since.
        TrailFX[TrailValue].time = 0;
        yield return new WaitForSeconds(2);
        if (TrailFX[TrailValue].time == 0)
            TrailFX[TrailValue].active = false;         
    }
    
    //Event Fired from Attack Animation
    public void Attack () {
        //Pass "Attack" to the Parent Class - Pet Controller
        SendMessageUpwards("TryAttack");
    }
    
    public void ProjectileAttack () {
        // Volume is re-read from preferences before every sound, so a settings change applies at
        // once; GetFloat yields 0 when the key was never saved.
        audio.volume = PlayerPrefs.GetFloat ("SoundVolume");
        audio.PlayOneShot(Projectile);
        // SendMessageUpwards calls RangedAttack on this object and on every ancestor that defines
        // it.
        SendMessageUpwards("RangedAttack");
    }
    
    public void ProjectileAttackRotation (float rotation) {
        audio.volume = PlayerPrefs.GetFloat ("SoundVolume");
        audio.PlayOneShot(Projectile);
        SendMessageUpwards("RangedAttackRotation", rotation);
    }
  
    public void RangedBoomerangAttack () {
        SendMessageUpwards("BoomerangAttack");
    }
   
    public void RangedBoomerangAttackSpecial (float rotation) {
        audio.volume = PlayerPrefs.GetFloat ("SoundVolume");
        audio.PlayOneShot(Projectile);
        SendMessageUpwards("BoomerangAttackSpecial", rotation);
    }
    
    public void HitFX ( int HitValue ) {
        if (TargetFX[HitValue] != null) {
            // Spawns the effect at the assigned slot's world position with no rotation; empty
            // slots are skipped.
            Instantiate(hitFX, TargetFX[HitValue].position, Quaternion.identity);   
        }
    }
    
    public void HitSound () {
        audio.volume = PlayerPrefs.GetFloat ("SoundVolume");
        audio.PlayOneShot(Hit);
    }
    
    public void MissSound () {
        audio.volume = PlayerPrefs.GetFloat ("SoundVolume");
        audio.PlayOneShot(Miss);
    }
    
    public void CameraShake ( float duration ) {
        // Besides forwarding the duration, this clears every trail the same way Start does.
        CameraNode.SendMessage("NoiseTimed", duration);
        
        if (TrailFX[0] != null) {
            for (int i = 0; i < TrailFX.Length; i++) {
                StartCoroutine( TrailOff(i) );
            }
        }
        
    }
    
    public void SpecialHit () {
        audio.volume = PlayerPrefs.GetFloat ("SoundVolume");
        audio.PlayOneShot(Special);
        
        // Slot 0 of TargetFX is the spawn point for the special hit effect.
        HitFX(0);
        SendMessageUpwards("SpecialAttackDealDamage");
    }
    
    public void SpecialComplete () {
        SendMessageUpwards("SpecialAttackComplete");
    }
    
    public void ElderComplete () {
        SendMessageUpwards("ElderIntroComplete");
    }
    
    /// <summary>
    /// Coroutine: shows every weapon renderer, then hides them all two seconds later through
    /// HideWeapons.
    /// </summary>
    public IEnumerator ShowWeapons () {
        for ( var i=0; i < Weapons.Length; i++ ) {
            Weapons[i].renderer.enabled = true;
        }
        
        yield return new WaitForSeconds(2);
        HideWeapons();
        
    }
    
    public void HideWeapons () {
        for ( var i=0; i < Weapons.Length; i++ ) {
            Weapons[i].renderer.enabled = false;
        }
    }
}
