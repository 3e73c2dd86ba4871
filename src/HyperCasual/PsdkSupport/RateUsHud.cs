/*
 * Handles a rating prompt panel. Start records when the offer was made, and every button hides the
 * panel. The rate button and the never-show button first forward a request to PSDKWrapper.
 */
using System;
using HyperCasual.Core.Extensions.ListExtensions;
using UnityEngine;

namespace HyperCasual.PsdkSupport
{
  public class RateUsHud : MonoBehaviour
  {
    PSDKWrapper psdk;

    public void Start()
    {
      psdk = Singleton<PSDKWrapper>.Instance;

      //Record the time of the offer
      TTPlayerPrefs.SetDateTime("RateUsOfferedTime", DateTime.Now);
    }

    /// <summary>
    /// Returns true only when the panel was active and got dismissed as if the player chose Later.
    /// </summary>
    public bool ProcessBackButton()
    {
      if (false == gameObject.activeInHierarchy)
        return false;

      LaterButtonClicked();
      return true;
    }

    public void RateButtonClicked()
    {
      psdk.RequestRateUs();

      gameObject.SetActive(false);
    }

    public void LaterButtonClicked()
    {
      gameObject.SetActive(false);
    }

    public void NoThanksButtonClicked()
    {
      psdk.RequestRateUsNeverShow();

      gameObject.SetActive(false);
    }
  }
}
