/*
 * Base for social platforms; subclasses call NotifySocialShareSuccess to raise the static
 * OnShareSuccess event with their own SocialType.
 */
using System;
using com.belnera.proto;

namespace CYRERIO.Social
{
  public abstract class ISocial
  {
    public static Action<SocialType> OnShareSuccess;

    public abstract void Init();
    public abstract SocialType GetSocialType();

    protected void NotifySocialShareSuccess()
    {
      if (OnShareSuccess != null) {
        OnShareSuccess(GetSocialType());
      }
    }
  }
}
