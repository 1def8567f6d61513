/*
 * Acts as a single pressable item for the whole counter by forwarding press checks to each place's
 * view. The list of place views is rebuilt every time CounterLogic raises PlacesCreated. Setup
 * must run before CreatePlaces for the first rebuild to be seen.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Game.LocationItems
{
    public class CounterView : UpgradableItemView, ILocationPlaceView
    {
        private List<CounterPlaceView> placeViews = new List<CounterPlaceView>();
        
        public CounterView()
        {
            
        }
        
        public override void Setup()
        {
            base.Setup();
            (Logic as CounterLogic).PlacesCreated += OnPlacesCreated;
        }

        private void OnPlacesCreated(object sender, System.EventArgs e)
        {
            // Clearing first drops views of places that CreatePlaces has already destroyed.
            placeViews.Clear();
            
            IList<CounterPlaceLogic> places = (Logic as CounterLogic).Places;
            
            for (int i = 0; i < places.Count; i++)
            {
                // Each place object is expected to carry a CounterPlaceView next to its
                // CounterPlaceLogic.
                placeViews.Add(places[i].GetComponent<CounterPlaceView>());
            }
        }
        
        public ILocationPlaceLogic GetPressedLogic()
        {
            // The first place in list order that reports a press wins. Each checked place may also
            // play its own press effect.
            for (int i = 0; i < placeViews.Count; i++)
            {
                ILocationPlaceLogic placeLogic = placeViews[i].GetPressedLogic();
                
                if (placeLogic != null)
                {
                    return placeLogic;
                }
            }
            
            return null;
        }
        
        public int PressPriority
        {
            get
            {
                return 4;
            }
        }
    }
}
