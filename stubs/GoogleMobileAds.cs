// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): no ad network is reached; each call
// prints what it was asked to load or show, and a shown interstitial is closed at once.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public readonly int width, height;
        public AdSize(int width, int height) { this.width = width; this.height = height; }
    }

    public enum AdPosition { Top, Bottom }

    public class InterstitialAd
    {
        readonly string _unitId;
        bool _loaded;
        public event EventHandler<EventArgs> AdClosed;

        public InterstitialAd(string adUnitId) { _unitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            _loaded = true;
            Engine.Print(null, "[ads] interstitial " + _unitId + " loaded");
        }

        public void Show()
        {
            Engine.Print(null, "[ads] interstitial " + _unitId + (_loaded ? " shown and closed" : " not loaded"));
            if (_loaded) AdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            Engine.Print(null, "[ads] banner " + adUnitId + " " + adSize.width + "x" + adSize.height + " at " + position);
        }
    }
}
