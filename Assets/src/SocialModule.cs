/*
 * Keeps the last-awakened SocialModule as a static singleton and builds its Facebook wrapper in
 * Awake, so Instance and facebook are null before then.
 */
using UnityEngine;

using CYRERIO.Social;

public class SocialModule : GameModule
{
  public SocialFacebookImpl facebook;

  //--------------------
  // Static
  //--------------------
  private static SocialModule s_instance;

  //--------------------
  // Public Static
  //--------------------

  public static SocialModule Instance
  {
    get { return s_instance; }
  }

  //--------------------
  // Mono
  //--------------------

  void Awake()
  {
    s_instance = this;
    // Other scripts reach Facebook through Instance.facebook.
    facebook = new SocialFacebookImpl();
  }

  //--------------------
  // GameModule
  //--------------------

  public override void OnLoad()
  {
  }

  public override void OnRelease()
  {
  }

}
