/*
 * A plain holder of one product's identifiers, duct or radiator dimensions and a found flag; each
 * property reads or writes its backing field directly, with no checks.
 */
using System;

namespace Welvidor.RevitCommonUtils.RFAValidation
{
    class CQpdProductData
    {
        private string _familyId;

        /// <summary>
        /// Only the pointer is stored: this class neither allocates nor frees the CQpdDuctSize it
        /// points to, so whoever assigns it must keep it valid for as long as it is read through
        /// this object.
        /// </summary>
        unsafe private CQpdDuctSize* _ductSize;

        private double _radiatorWidth;

        private double _radiatorHeight;

        private string _rfaProductId;

        private bool _foundInFamilyTypes;

        public CQpdProductData()
        {
            // A new instance counts as not found until a caller sets the flag.
            foundInFamilyTypes = false;
        }


        public string familyId
        {
            get
            {
                String value = _familyId;
                return value;
            }
            set
            {
                _familyId = value;
            }
        }

        unsafe public CQpdDuctSize* ductSize
        {
            get
            {
                CQpdDuctSize* value = _ductSize;
                return value;
            }
            set
            {
                _ductSize = value;
            }
        }

        public double radiatorWidth
        {
            get
            {
                Double value = _radiatorWidth;
                return value;
            }
            set
            {
                _radiatorWidth = value;
            }
        }

        public double radiatorHeight
        {
            get
            {
                Double value = _radiatorHeight;
                return value;
            }
            set
            {
                _radiatorHeight = value;
            }
        }

        public string rfaProductId
        {
            get
            {
                String value = _rfaProductId;
                return value;
            }
            set
            {
                _rfaProductId = value;
            }
        }

        public bool foundInFamilyTypes
        {
            // The MarshalAs U1 attributes make the flag cross native boundaries as a single byte.
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                Boolean value = _foundInFamilyTypes;
                return value;
            }
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {
                _foundInFamilyTypes = value;
            }
        }
    }
}
