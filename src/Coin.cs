/*
 * A pickup that pops in with an elastic scale tween started in Start. When Collect is called, it
 * spawns a ring particle, adds one to Coins.Value, plays its sound, raises Collected and destroys
 * itself.
 */
using UnityEngine;


public class Coin : MonoBehaviour
{
  public event System.Action<Coin> Collected;

  public AudioClip collectAudioClip;
  public Color collectEffectColor = Color.white;
  public Material collectEffectMaterial;

  private Sound collectSound;


  public void Collect ()
  {
    SimpleParticle particle = SimpleParticle.Create(transform.position, 0.4f);
    particle.AddBehaviour(new RingExplosionParticleBehaviour(0.6f, 1.7f, 0f, collectEffectColor, collectEffectMaterial));

    Coins.Value++;

    collectSound.Play();

    OnCollected();
    Destroy(this.gameObject);
  }


  void Start()
  {
    collectSound = Sound.Create(collectAudioClip);

    gameObject.tag = "Coin";

    transform.localScale = Vector3.one * 0.01f;
    Go.to(transform, 1.2f, new GoTweenConfig().vector3Prop("localScale", Vector3.one).setEaseType(GoEaseType.ElasticOut));
  }

  private void OnCollected ()
  {
    if(Collected != null)
    {
      Collected(this);
    }
  }

  void OnDestroy()
  {
    // Stops the scale tween so it never drives a destroyed transform.
    Go.killAllTweensWithTarget(transform);
  }
}
