/*
 * Holds one characteristic record as get/set properties over private fields. The only logic is the
 * ID's starting value of -1 and the 12-element data array created with each instance.
 */
namespace IXRIRIO.Trovis3730_TV4
{
    public class CKvCharacteristicParameter
    {
        /******************************/
        /* KONSTRUKTOR              */
        /******************************/
        public CKvCharacteristicParameter()
        {
        }

        /// <summary>
        /// A negative value is an error or search-progress code set by the loader. It starts at -1,
        /// because the loader records error codes only while it is negative.
        /// </summary>
        int mKvCharacteristicID = -1;
        /// <summary>
        /// Passes values through without any check, so any other negative code can be stored.
        /// </summary>
        public int nKvCharacteristicID
        {
            get { return mKvCharacteristicID; }
            set { mKvCharacteristicID = value; }
        }

        double mTypeDesignation;
        public double fTypeDesignation
        {
            get { return mTypeDesignation; }
            set { mTypeDesignation = value; }
        }

        int mDiscType;
        public int nDiscType
        {
            get { return mDiscType; }
            set { mDiscType = value; }
        }

        int mKvsUnit;
        /// <summary>
        /// The unit index is kept apart from fKvsValue and nothing here converts between units;
        /// nNominalRangeUnit and fNominalRangeValue are split the same way.
        /// </summary>
        public int nKvsUnit
        {
            get { return mKvsUnit; }
            set { mKvsUnit = value; }
        }

        double mKvsValue;
        public double fKvsValue
        {
            get { return mKvsValue; }
            set { mKvsValue = value; }
        }

        int mNominalRangeUnit;
        public int nNominalRangeUnit
        {
            get { return mNominalRangeUnit; }
            set { mNominalRangeUnit = value; }
        }

        double mNominalRangeValue;
        public double fNominalRangeValue
        {
            get { return mNominalRangeValue; }
            set { mNominalRangeValue = value; }
        }

        int mSoundDecrease;
        public int nSoundDecrease
        {
            get { return mSoundDecrease; }
            set { mSoundDecrease = value; }
        }

        double mSeatBore;
        public double fSeatBore
        {
            get { return mSeatBore; }
            set { mSeatBore = value; }
        }

        double mTravel;
        public double fTravel
        {
            get { return mTravel; }
            set { mTravel = value; }
        }

        int mValveType;
        public int nValveType
        {
            get { return mValveType; }
            set { mValveType = value; }
        }

        /// <summary>
        /// Starts as 12 elements, but the setter replaces the reference, so the length is whatever
        /// was assigned. The getter returns the array itself, so a caller can change its elements
        /// in place.
        /// </summary>
        private double[] fCharacteristicData = new double[12];
        public double[] CharacteristicData
        {
            get { return fCharacteristicData; }
            set { fCharacteristicData = value; }
        }

    }
}
