/*
 * Holds descriptive text for one unit as string fields that default to empty, a list of duct
 * connection records, and a pointer to a native model object. CAHUData owns that pointer. Dispose,
 * or the finalizer if Dispose was never called, passes it to GmModelNative.gmModel_release and
 * then clears it, so the release happens at most once. From outside the pointer can only be read;
 * it is set through the protected field, which ties the native object's lifetime to the instance
 * that holds it. CAHUConnectionData describes one connection point with string-typed values and
 * can parse its position into a Revit XYZ.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Call Dispose once an instance with a model pointer is no longer needed; otherwise the native
    /// model stays alive until the garbage collector runs the finalizer.
    /// </summary>
    public class CAHUData : IDisposable
    {
        protected string m_appName;
        protected string m_blockId;
        protected string m_qpdClass;
        protected string m_productId;
        protected string m_productCode;
        protected string m_description;
        protected string m_unitSize;
        protected string m_soundSurrounding;
        protected string m_hexType;

        /// <summary>
        /// Native model handle, where null means there is nothing to release. Only releaseNative
        /// clears it, and it does so right after the native release call.
        /// </summary>
        unsafe protected CGmModel* m_gmModel;
        /// <summary>
        /// The connections belong to the unit, but disposing the unit leaves this list and its
        /// entries as they are.
        /// </summary>
        protected List<CAHUConnectionData> m_ductConnections;

        /// <summary>
        /// Every string starts empty rather than null, so callers can compare or concatenate them
        /// without null checks. The connection list starts empty and non-null.
        /// </summary>
        public CAHUData()
        {
            m_appName       = "";
            m_blockId       = "";
            m_qpdClass      = "";
            m_productId     = "";
            m_productCode   = "";
            m_description   = "";
            m_unitSize      = "";
            m_soundSurrounding = "";
            m_hexType       = "";
            unsafe
            {
                m_gmModel = null;
            }
            m_ductConnections = new List<CAHUConnectionData>(); 
        }

        /// <summary>
        /// Both dispose paths end in the native release, which is the only cleanup this class
        /// performs.
        /// </summary>
        private void disposeManaged()
        {
            releaseNative();
        }

        /// <summary>
        /// Releases only when the pointer is non-null. The pointer is reset afterwards, so a
        /// second call does nothing.
        /// </summary>
        private unsafe void releaseNative()
        {
            if (m_gmModel != null)
            {
                GmModelNative.gmModel_release(m_gmModel);
                m_gmModel = null;
            }
        }

        #region プロパティ
        public string appName
        {
            get
            {
                return m_appName;
            }
            set
            {
                m_appName = value;
            }
        }

        public string blockId
        {
            get
            {
                return m_blockId;
            }
            set
            {
                m_blockId = value;
            }
        }

        public string qpdClass
        {
            get
            {
                return m_qpdClass;            
            }
            set
            {
                m_qpdClass = value;            
            }
        }
        
        public string productId
        {
            get
            {
                return m_productId;            
            }
            set
            {
                m_productId = value;            
            }
        }

        public string productCode
        {
            get
            {
                return m_productCode;            
            }
            set
            {
                m_productCode = value;            
            }
        }

        public string description
        {
            get
            {
                return m_description;            
            }
            set
            {
                m_description = value;            
            }
        }

        public string unitSize
        {
            get
            {
                return m_unitSize;            
            }
            set
            {
                m_unitSize = value;            
            }
        }

        public string soundSurrounding
        {
            get
            {
                return m_soundSurrounding;            
            }
            set
            {
                m_soundSurrounding = value;            
            }
        }

        public string hexType
        {
            get
            {
                return m_hexType;
            }
            set
            {
                m_hexType = value;
            }
        }

        /// <summary>
        /// There is no setter, so assignment only happens through the protected field. This keeps
        /// ownership and release of the native model inside this class hierarchy.
        /// </summary>
        public unsafe CGmModel* gmModel
        {
            get
                {
                return m_gmModel;
            }
        }

        /// <summary>
        /// The setter replaces the whole list reference, and a null assigned here is stored as is.
        /// </summary>
        public List<CAHUConnectionData> ductConnections
        {
            get
            {
                return m_ductConnections;            
            }
            set
            {
                m_ductConnections = value;            
            }
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Dispose passes true and the finalizer passes false, and both routes reach releaseNative.
        /// An override must call this base method or the native model is never released.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                disposeManaged();
            }
            else
            {
                releaseNative();
            }
        }
        /// IDisposable の実装 
        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization after the release stops the finalizer from running later
            // for an object that has already been cleaned up.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs on the finalizer thread for instances that were never disposed, so the native
        /// release then happens at an unpredictable time.
        /// </summary>
        ~CAHUData()
        {
            Dispose(false);
        }
        #endregion
    }





    /// <summary>
    /// Describes one duct connection. Every value, including numeric ones such as flow and pressure
    /// drop, is kept as a string, and Dispose has no resources to release.
    /// </summary>
    public class CAHUConnectionData : IDisposable
    {
        protected string m_connectionId;
        protected string m_systemType;
        protected string m_dimension_mm;
        protected string m_position_mm;
        protected string m_direction;
        protected string m_normal;
        protected string m_flow_ls;
        protected string m_pressureDrop_pa;
        protected string m_soundGeneration;
        protected string m_soundAttenuation;

        public CAHUConnectionData()
        {
            m_connectionId      = "";
            m_systemType        = "";
            m_dimension_mm      = "";
            m_position_mm       = "";
            m_direction         = "";
            m_normal            = "";
            // Flow and pressure drop start as the text "0.00" rather than empty, so a new
            // connection reports a zero value for them instead of blank text.
            m_flow_ls           = "0.00";
            m_pressureDrop_pa   = "0.00";
            m_soundGeneration   = "";
            m_soundAttenuation  = "";
        }

        #region プロパティ
        public string connectionId
        {
            get
            {
                return m_connectionId;            
            }
            set
            {
                m_connectionId = value;            
            }
        }

        public string systemType
        {
            get
            {
                return m_systemType;            
            }
            set
            {
                m_systemType = value;            
            }
        }  

        public string dimension_mm
        {
            get
            {
                return m_dimension_mm;            
            }
            set
            {
                m_dimension_mm = value;            
            }
        }

        public string position_mm
        {
            get
            {
                return m_position_mm;            
            }
            set
            {
                m_position_mm = value;            
            }
        }

        /// <summary>
        /// Parsed from the position string on every read, so each get returns a new XYZ. No unit
        /// conversion happens here, so the coordinates keep the unit of the string. Returns null
        /// when convertStringToXYZ reports failure.
        /// </summary>
        public XYZ positionXYZ_mm
        {
            get
            {
                XYZ xyz = null;
                if (CAhuFamilyCreator.convertStringToXYZ(m_position_mm, ref xyz))
                    return xyz;
                else
                    return null;
            }
        }
       
        public string direction
        {
            get
            {
                return m_direction;
            }
            set
            {
                m_direction = value;
            }
        }

        public string normal
        {
            get
            {
                return m_normal;            
            }
            set
            {
                m_normal = value;            
            }
        }

        public string flow_ls
        {
            get
            {
                return m_flow_ls;            
            }
            set
            {
                m_flow_ls = value;            
            }
        }

        public string pressureDrop_pa
        {
            get
            {
                return m_pressureDrop_pa;            
            }
            set
            {
                m_pressureDrop_pa = value;            
            }
        }

        public string soundGeneration
        {
            get
            {
                return m_soundGeneration;            
            }
            set
            {
                m_soundGeneration = value;            
            }
        }

        public string soundAttenuation
        {
            get
            {
                return m_soundAttenuation;            
            }
            set
            {
                m_soundAttenuation = value;            
            }
        }
        #endregion
 
        #region IDisposable Members

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
            }
        }
        /// IDisposable の実装 
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
