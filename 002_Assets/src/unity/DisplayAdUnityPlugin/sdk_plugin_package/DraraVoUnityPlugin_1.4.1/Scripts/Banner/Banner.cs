/*
 * Wraps one Android banner view for a single spot key. The constructor builds a BannerPlugin with
 * this object as its listener and asks Java to create the view at the given gravity right away.
 * After that, start, pause, stop and visibility calls go to Java, using the stored key where the
 * Java method takes one. Java reports back through BannerEventCallbackListener into the explicit
 * IEventCallbackListener methods here, which turn load results into the two public events.
 */
using UnityEngine;
using System;
using DraraVo.Common;

namespace DraraVo.Banner
{
      public class Banner : IEventCallbackListener
      {
      #region Private member variables

        BannerPlugin bannerPlugin;
		
        string spotKey;

        /// <summary>
        /// Placement code passed to the Java create call in the constructor; GRAVITY_TOP is 0 and
        /// GRAVITY_BOTTOM is 1.
        /// </summary>
        int gravity;

      #endregion

      #region Public properties

        public static int GRAVITY_TOP = 0;
        
        public static int GRAVITY_BOTTOM = 1;

        #endregion

      #region Public events

        /// <summary>
        /// Each event starts with an empty delegate, so raising it never meets a null handler list,
        /// even with no subscribers.
        /// </summary>
        public event EventHandler<EventArgs> OnBannerAdReceiveSuccess = delegate {};
        public event EventHandler<ErrorResult> OnBannerAdReceiveFailed = delegate {};

        #endregion
		#region Constrcutor

		public Banner(string spotKey, int gravity)
      	{
		this.spotKey = spotKey;
		this.gravity = gravity;

		bannerPlugin = new BannerPlugin(this);

		bannerPlugin.createBannerView(spotKey, gravity);
      	}

        void IEventCallbackListener.AdLoadSuccess()
        {
            Debug.Log("BannerView.AdLoadSuccess()");

            /* Invoke - OnBannerAdReceiveSuccess */
            if (OnBannerAdReceiveSuccess != null)
            {
                OnBannerAdReceiveSuccess(this, EventArgs.Empty);
            }
        }
        
		void IEventCallbackListener.AdLoadFailed(int errorCode, string errorMessage)
        {
            Debug.Log("BannerView.AdLoadFailed() : errorCode > " + errorCode + ", errorMessage > " + errorMessage);

            /* Invoke - OnBannerAdReceiveFailed */
            if (OnBannerAdReceiveFailed != null)
            {
            	ErrorResult result = new ErrorResult();
   				result.errorCode = errorCode;
    			result.errorMessage = errorMessage;

                OnBannerAdReceiveFailed(this, result);
            }
        }

        void IEventCallbackListener.AdClose()
        {
        }

		public void startBannerAd()
		{
			bannerPlugin.startBannerAd(spotKey);
		}

		public void pauseBannerAd()
		{
			bannerPlugin.pauseBannerAd(spotKey);
		}

		public void stopBannerAd()
		{
			bannerPlugin.stopBannerAd(spotKey);
		}

		public void setVisibility(bool visible)
		{
			Debug.Log("BannerView visible : " + visible);

			bannerPlugin.setVisibility(visible);
		}

	}


      #endregion

}
