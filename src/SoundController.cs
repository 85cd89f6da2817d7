/*
 * Plays named sound effects through this object's AudioSource. Each public method plays one
 * assigned clip with PlayOneShot, which lets clips overlap instead of replacing one another.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {

    public AudioClip EnemyHit;
    public AudioClip EnemyAttack;
    public AudioClip EnemyHurt;
    public AudioClip EnemyDeath;
    public AudioClip EnemyFireBall;
    public AudioClip PlayerHurt;
    public AudioClip FireGun;
    public AudioClip Reload;
    public AudioClip DoorOpen;
    public AudioClip DoorClose;
    public AudioClip PickObject;
    public AudioClip Footstep;

    /// <summary>
    /// These level-flow clips are played by victory, Congratulations, Gameover and LevelStart.
    /// </summary>
    public AudioClip Victory;
    public AudioClip Congratulates;
    public AudioClip GameOver;
    public AudioClip StartLevel;





    public void EnemyGotHit()
    {
        print("as");
        // audio is the older built-in shortcut to this GameObject's AudioSource component.
        audio.PlayOneShot(EnemyHurt);

    }
    public void EnemyAttacked()
    {
        audio.PlayOneShot(EnemyAttack);
    }
    public void EnemyFire()
    {
        audio.PlayOneShot(EnemyFireBall);
    }
    public void EnemyDied()
    {
        audio.PlayOneShot(EnemyDeath);
    }

    public void PlayerGotHurt()
    {
        audio.PlayOneShot(PlayerHurt);
    }
    public void Fire()
    {
        audio.PlayOneShot(FireGun);
    }
    public void ReloadAgain()
    {
        audio.PlayOneShot(Reload);
    }
    public void DoorOpening()
    {
        audio.PlayOneShot(DoorOpen);
    }
    public void DoorClosing()
    {
        audio.PlayOneShot(DoorClose);
    }
    public void Congratulations()
    {
        audio.PlayOneShot(Congratulates);
    }
    public void Picked()
    {
        audio.PlayOneShot(PickObject);
    }
    public void Walking()
    {
        // Each call plays the whole clip, so rapid repeated calls stack overlapping copies.
        audio.PlayOneShot(Footstep);
    }
    public void victory()
    {
        audio.PlayOneShot(Victory);
    }
    public void Gameover()
    {
        audio.PlayOneShot(GameOver);
    }
    public void LevelStart()
    {
        audio.PlayOneShot(StartLevel);
    }
}
