using System;

namespace User
{
    public class UserProfile
    {
        public RegionList Regions { get { throw new NotImplementedException(); } }

        public Inventory Inventory { get { throw new NotImplementedException(); } }

        public AirplaneData SelectedAirplane
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public int SoftCurrency
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public int TotalLoons { get { throw new NotImplementedException(); } }

        public float TotalFlightTime { get { throw new NotImplementedException(); } }

        public bool Buyer
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public int TotalStars()
        {
            throw new NotImplementedException();
        }
    }
}
