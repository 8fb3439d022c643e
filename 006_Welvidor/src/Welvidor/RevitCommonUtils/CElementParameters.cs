using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// List of stored parameters of an element
    /// </summary>

    public partial class CElementParameters : IDisposable
    {
        //data
        Element m_element = null; //element
        /// <summary>
        /// Created per instance for the element's document; all lookups by this object go through
        /// it.
        /// </summary>
        CParameterManager m_manager = null; //parameter manager

        /// <summary>
        /// Constructs list of element parameters
        /// </summary>

        public CElementParameters( Element element )
        {
            // The element must not be null, since its Document is read on the next line.
            m_element = element;
            // The manager is bound to the element's document. Any element passed to a lookup
            // should come from that same document.
            m_manager = new CParameterManager( element.Document );
        }

        void releaseResources()
        {
        }

        /// <summary>
        /// Returns element type parameters
        /// </summary>

        public static CElementParameters typeParameters( Element element )
        {
            // The type is read from the element's document; an element without a type gives no
            // type element, and the method then returns null rather than throwing.
            Element elemType = null;
            elemType = element.Document.GetElement( element.GetTypeId() );
            if( elemType != null )
                return new CElementParameters( elemType );
            else
                return null;
        }

        /// <summary>
        /// Returns a shared parameter specified by Guid
        /// Returns null if parameter is missing
        /// </summary>

        public CParameter parameter( Guid paramGuid )
        {
            // All lookup overloads return null when the parameter is missing, and the helpers
            // below rely on that.
            return m_manager.parameter( paramGuid, m_element );
        }

        /// <summary>
        /// Returns a shared parameter specified by name
        /// Returns null if parameter is missing
        /// </summary>

        public CParameter parameter( string paramName )
        {
            return m_manager.parameter( paramName, m_element );
        }

        /// <summary>
        /// Returns parameter associated with given name and type
        /// Returns null if parameter is missing
        /// </summary>

        public CParameter parameter( CParamDef def )
        {
            return m_manager.parameter( def, m_element );
        }

        /// <summary>
        /// Returns a built-in parameter specified by identification code
        /// If parameter is not found, returns null
        /// </summary>

        public CParameter parameter( BuiltInParameter paramId )
        {
            return m_manager.parameter( paramId, m_element );
        }

        /// <summary>
        /// Returns a parameter specified by CSharedParamId identification code
        /// If parameter is not found, returns null
        /// </summary>

        public CSharedParameter parameter( CSharedParamId paramId )
        {
            return m_manager.parameter( paramId, m_element );
        }

        /// <summary>
        /// Returns a parameter specified by CParamId identification code
        /// If parameter is not found, returns null
        /// </summary>

        public CParameter parameter( CParamId paramId )
        {
            return m_manager.parameter( paramId, m_element );
        }

        /// <summary>
        /// Returns a Revit parameter specified by id
        /// </summary>

        public bool getParameter( ref Parameter param, string paramId )
        {
            // A digit-only string is always treated as an id and never looked up by name, because
            // the int parse runs before the Guid parse and the name lookup. For example, "1234"
            // goes to the 1000..1999 branch, not to a parameter named "1234".
            Element elemType = null;
            int id = 0;
            CParamDef pdef = null;
            CSharedParamDef sdef = null;
            Guid guid = new Guid();

            //get parameter of element type:
            elemType = m_element.Document.GetElement( m_element.GetTypeId() );

            //get project parameter by id:
            if( int.TryParse( paramId, out id ) )
            {
                //shared parameter:
                if( id >= 2000 && id < 3000 )
                {
                    // The definition catalogue is obtained per application, so the same id maps to
                    // the same definition across documents in one session.
                    sdef = CParamDefs.instance( m_element.Document.Application ).definition( (CSharedParamId)id );
                    // When no definition exists for the id, param is not assigned here, so the
                    // return value reflects whatever param held on entry.
                    if( sdef != null )
                    {
                        param = m_element.get_Parameter( sdef.guid );
                        if( param == null && elemType != null )
                            param = elemType.get_Parameter( sdef.guid );
                    }
                }
                else if( id >= 1000 && id < 2000 )
                {
                    pdef = CParamDefs.instance( m_element.Document.Application ).definition( (CParamId)id );
                    if( pdef != null )
                    {
                        // Project parameters are matched by their definition name, so the first
                        // parameter with that name on the element wins.
                        param = m_element.LookupParameter( pdef.name );
                        if( param == null && elemType != null )
                            param = elemType.LookupParameter( pdef.name );
                    }
                }
                else
                {
                    // No range check is done on this cast; an integer that is not a
                    // BuiltInParameter value simply finds nothing.
                    param = m_element.get_Parameter( (BuiltInParameter)id );
                    if( param == null && elemType != null )
                        param = elemType.get_Parameter( (BuiltInParameter)id );
                }
            }
            //get shared parameter by guid:
            else if( Guid.TryParse( paramId, out guid ) )
            {
                param = m_element.get_Parameter( guid );
                if( param == null && elemType != null )
                    param = elemType.get_Parameter( guid );
            }
            //get project parameter by name:
            else
            {
                // Falling through to a name lookup means any string that is neither an integer nor
                // a Guid is taken as a parameter name, including an empty one.
                param = m_element.LookupParameter( paramId );
                if( param == null && elemType != null )
                    param = elemType.LookupParameter( paramId );
            }

            // True only when an instance or type parameter was found.
            return param != null ? true : false;
        }

        /// <summary>
        /// Returns true if the parameter exists
        /// False if the parameter is missing
        /// </summary>

        public bool paramExists( Guid paramGuid )
        {
            CParameter param = null;
            param = parameter( paramGuid );
            // Both checks are needed: a wrapper can be returned while its own paramExists flag is
            // false.
            return param != null && param.paramExists == true ? true : false;
        }

        /// <summary>
        /// Returns true if the parameter exists
        /// False if the parameter is missing
        /// </summary>

        public bool paramExists( string paramName )
        {
            CParameter param = null;
            param = parameter( paramName );
            return param != null && param.paramExists == true ? true : false;
        }

        /// <summary>
        /// Returns true if the parameter exists
        /// False if the parameter is missing
        /// </summary>

        public bool paramExists( BuiltInParameter paramId )
        {
            CParameter param = null;
            param = parameter( paramId );
            return param != null && param.paramExists == true ? true : false;
        }
        
        /// <summary>
        /// Returns true if the parameter exists
        /// False if the parameter is missing
        /// </summary>

        public bool paramExists( CSharedParamId paramId )
        {
            CParameter param = null;
            param = parameter( paramId );
            return param != null && param.paramExists == true ? true : false;
        }

        /// <summary>
        /// Returns true if the parameter exists
        /// False if the parameter is missing
        /// </summary>

        public bool paramExists( CParamId paramId )
        {
            CParameter param = null;
            param = parameter( paramId );
            return param != null && param.paramExists == true ? true : false;
        }

        /// <summary>
        /// Returns true if the parameter has a value
        /// </summary>

        public bool hasValue( Guid paramGuid )
        {
            CParameter param = null;
            param = parameter( paramGuid );
            // A parameter that exists but is unset gives false here, the same as a missing one.
            return param != null && param.hasValue == true ? true : false;
        }

        /// <summary>
        /// Returns true if the parameter has a value
        /// </summary>

        public bool hasValue( string paramName )
        {
            CParameter param = null;
            param = parameter( paramName );
            return param != null && param.hasValue == true ? true : false;
        }

        /// <summary>
        /// Returns true if the parameter has a value
        /// </summary>

        public bool hasValue( BuiltInParameter paramId )
        {
            CParameter param = null;
            param = parameter( paramId );
            return param != null && param.hasValue == true ? true : false;
        }
        
        /// <summary>
        /// Returns true if the parameter has a value
        /// </summary>

        public bool hasValue( CSharedParamId paramId )
        {
            CParameter param = null;
            param = parameter( paramId );
            return param != null && param.hasValue == true ? true : false;
        }

        /// <summary>
        /// Returns true if the parameter has a value
        /// </summary>

        public bool hasValue( CParamId paramId )
        {
            CParameter param = null;
            param = parameter( paramId );
            return param != null && param.hasValue == true ? true : false;
        }

        /// <summary>
        /// Sets double value of the parameter and returns true on success
        /// </summary>

        public bool setValue( Guid paramGuid, double value, DisplayUnitType unit )
        {
            CParameter param = null;
            param = parameter( paramGuid );
            // A missing parameter gives false, but a wrong storage type throws. Callers must be
            // ready for both outcomes.
            if( param == null || param.parameter == null )
                return false;
            // Only Double storage is accepted, so integer, string and element-id parameters are
            // rejected even when they hold numbers.
            if( param.storageType != StorageType.Double )
                throw new InvalidOperationException( "Invalid storage type" );
            // The value is given in the unit passed in, and conversion is left to the wrapper.
            return param.set( value, unit );
        }

        /// <summary>
        /// Sets double value of the parameter and returns true on success
        /// </summary>

        public bool setValue( string paramName, double value, DisplayUnitType unit )
        {
            CParameter param = null;
            param = parameter( paramName );
            if( param == null || param.parameter == null )
                return false;
            if( param.storageType != StorageType.Double )
                throw new InvalidOperationException( "Invalid storage type" );
            return param.set( value, unit );
        }

        /// <summary>
        /// Sets double value of the parameter and returns true on success
        /// </summary>

        public bool setValue( BuiltInParameter paramId, double value, DisplayUnitType unit )
        {
            CParameter param = null;
            param = parameter( paramId );
            if( param == null || param.parameter == null )
                return false;
            if( param.storageType != StorageType.Double )
                throw new InvalidOperationException( "Invalid storage type" );
            return param.set( value, unit );
        }
        
        /// <summary>
        /// Sets double value of the parameter and returns true on success
        /// </summary>

        public bool setValue( CSharedParamId paramId, double value, DisplayUnitType unit )
        {
            CSharedParameter param = null;
            param = parameter( paramId );
            // Unlike the other overloads, this one checks only the wrapper and not its inner
            // parameter.
            if( param == null )
                return false;
            if( param.storageType != StorageType.Double )
                throw new InvalidOperationException( "Invalid storage type" );
            return param.set( value, unit );
        }

        /// <summary>
        /// Sets double value of the parameter and returns true on success
        /// </summary>

        public bool setValue( CParamId paramId, double value, DisplayUnitType unit )
        {
            CParameter param = null;
            param = parameter( paramId );
            if( param == null || param.parameter == null )
                return false;
            if( param.storageType != StorageType.Double )
                throw new InvalidOperationException( "Invalid storage type" );
            return param.set( value, unit );
        }

        /// <summary>
        /// Copies a value of the same paramater of another element
        /// </summary>

        public bool copyValueFrom( Guid paramGuid, Element element )
        {
            CElementParameters elemParams;
            CParameter src = null, dst = null;
            // The target is looked up on this element and the source on the other element with the
            // same key. The copy happens only when both are found.
            dst = parameter( paramGuid );
            // A separate wrapper is built for the source element so its lookups use the source
            // element's own document.
            using( elemParams = new CElementParameters( element ) )
                src = elemParams.parameter( paramGuid );
            if( dst == null || src == null )
                return false;
            // The result of the copy itself is returned, so false can mean either that a parameter
            // is missing or that the copy failed.
            return dst.copyValueFrom( src );
        }

        /// <summary>
        /// Copies a value of the same paramater of another element
        /// </summary>

        public bool copyValueFrom( string paramName, Element element )
        {
            CElementParameters elemParams;
            CParameter src = null, dst = null;
            dst = parameter( paramName );
            using( elemParams = new CElementParameters( element ) )
                src = elemParams.parameter( paramName );
            if( dst == null || src == null )
                return false;
            return dst.copyValueFrom( src );
        }

        /// <summary>
        /// Copies a value of the same paramater of another element
        /// </summary>

        public bool copyValueFrom( BuiltInParameter paramId, Element element )
        {
            CElementParameters elemParams;
            CParameter src = null, dst = null;
            dst = parameter( paramId );
            using( elemParams = new CElementParameters( element ) )
                src = elemParams.parameter( paramId );
            if( dst == null || src == null )
                return false;
            return dst.copyValueFrom( src );
        }
        
        /// <summary>
        /// Copies a value of the same paramater of another element
        /// </summary>

        public bool copyValueFrom( CSharedParamId paramId, Element element )
        {
            CElementParameters elemParams;
            CSharedParameter src = null, dst = null;
            dst = parameter( paramId );
            using( elemParams = new CElementParameters( element ) )
                src = elemParams.parameter( paramId );
            if( dst == null || src == null )
                return false;
            return dst.copyValueFrom( src );
        }

        /// <summary>
        /// Copies a value of the same paramater of another element
        /// </summary>

        public bool copyValueFrom( CParamId paramId, Element element )
        {
            CElementParameters elemParams;
            CParameter src = null, dst = null;
            dst = parameter( paramId );
            using( elemParams = new CElementParameters( element ) )
                src = elemParams.parameter( paramId );
            if( dst == null || src == null )
                return false;
            return dst.copyValueFrom( src );
        }

        /// <summary>
        /// Resets value of the parameter to default
        /// </summary>

        public bool resetValue( Guid paramGuid )
        {
            CParameter param = null;
            param = parameter( paramGuid );
            // Returns false without touching the model when the parameter or its underlying Revit
            // parameter is missing.
            if( param == null || param.parameter == null )
                return false;
            return param.resetValue();
        }

        /// <summary>
        /// Resets value of the parameter to default
        /// </summary>

        public bool resetValue( string paramName )
        {
            CParameter param = null;
            param = parameter( paramName );
            if( param == null || param.parameter == null )
                return false;
            return param.resetValue();
        }

        /// <summary>
        /// Resets value of the parameter to default
        /// </summary>

        public bool resetValue( BuiltInParameter paramId )
        {
            CParameter param = null;
            param = parameter( paramId );
            if( param == null || param.parameter == null )
                return false;
            return param.resetValue();
        }
        
        /// <summary>
        /// Resets value of the parameter to default
        /// </summary>

        public bool resetValue( CSharedParamId paramId )
        {
            CParameter param = null;
            param = parameter( paramId );
            if( param == null || param.parameter == null )
                return false;
            return param.resetValue();
        }

        /// <summary>
        /// Resets value of the parameter to default
        /// </summary>

        public bool resetValue( CParamId paramId )
        {
            CParameter param = null;
            param = parameter( paramId );
            if( param == null || param.parameter == null )
                return false;
            return param.resetValue();
        }

        /// <summary>
        /// Tries to get value of an element parameter
        /// Returns false on error (i.e. parameter doesn't exist or it has no value)
        /// </summary>

        public static bool tryGetValue( Element element, Guid paramGuid, ref double value, DisplayUnitType unit )
        {
            // A temporary wrapper is built and disposed on every call. For repeated reads on one
            // element, a single instance avoids rebuilding the manager.
            bool result;
            using( CElementParameters p = new CElementParameters( element ) )
                result = p.tryGetValue( paramGuid, ref value, unit );
            return result;
        }

        /// <summary>
        /// Tries to get value of an element parameter
        /// Returns false on error (i.e. parameter doesn't exist or it has no value)
        /// </summary>

        public static bool tryGetValue( Element element, string paramName, ref double value, DisplayUnitType unit )
        {
            bool result;
            using( CElementParameters p = new CElementParameters( element ) )
                result = p.tryGetValue( paramName, ref value, unit );
            return result;
        }

        /// <summary>
        /// Tries to get value of an element parameter
        /// Returns false on error (i.e. parameter doesn't exist or it has no value)
        /// </summary>

        public static bool tryGetValue( Element element, BuiltInParameter paramId, ref double value, DisplayUnitType unit )
        {
            bool result;
            using( CElementParameters p = new CElementParameters( element ) )
                result = p.tryGetValue( paramId, ref value, unit );
            return result;
        }
        
        /// <summary>
        /// Tries to get value of an element parameter
        /// Returns false on error (i.e. parameter doesn't exist or it has no value)
        /// </summary>

        public static bool tryGetValue( Element element, CSharedParamId paramId, ref double value, DisplayUnitType unit )
        {
            bool result;
            using( CElementParameters p = new CElementParameters( element ) )
                result = p.tryGetValue( paramId, ref value, unit );
            return result;
        }

        /// <summary>
        /// Tries to get value of an element parameter
        /// Returns false on error (i.e. parameter doesn't exist or it has no value)
        /// </summary>

        public static bool tryGetValue( Element element, CParamId paramId, ref double value, DisplayUnitType unit )
        {
            bool result;
            using( CElementParameters p = new CElementParameters( element ) )
                result = p.tryGetValue( paramId, ref value, unit );
            return result;
        }

        /// <summary>
        /// Tries to get value of an element parameter
        /// Returns false on error (i.e. parameter doesn't exist or it has no value)
        /// </summary>

        public static bool tryGetValue<T>( Element element, Guid paramGuid, ref T value )
        {
            // The generic form leaves unit handling to the value type T; use the double overload
            // when a display unit is needed.
            bool result;
            using( CElementParameters p = new CElementParameters( element ) )
                result = p.tryGetValue<T>( paramGuid, ref value );
            return result;
        }

        /// <summary>
        /// Tries to get value of an element parameter
        /// Returns false on error (i.e. parameter doesn't exist or it has no value)
        /// </summary>

        public static bool tryGetValue<T>( Element element, string paramName, ref T value )
        {
            bool result;
            using( CElementParameters p = new CElementParameters( element ) )
                result = p.tryGetValue<T>( paramName, ref value );
            return result;
        }

        /// <summary>
        /// Tries to get value of an element parameter
        /// Returns false on error (i.e. parameter doesn't exist or it has no value)
        /// </summary>

        public static bool tryGetValue<T>( Element element, BuiltInParameter paramId, ref T value )
        {
            bool result;
            using( CElementParameters p = new CElementParameters( element ) )
                result = p.tryGetValue<T>( paramId, ref value );
            return result;
        }
        
        /// <summary>
        /// Tries to get value of an element parameter
        /// Returns false on error (i.e. parameter doesn't exist or it has no value)
        /// </summary>

        public static bool tryGetValue<T>( Element element, CSharedParamId paramId, ref T value )
        {
            bool result;
            using( CElementParameters p = new CElementParameters( element ) )
                result = p.tryGetValue<T>( paramId, ref value );
            return result;
        }

        /// <summary>
        /// Tries to get value of an element parameter
        /// Returns false on error (i.e. parameter doesn't exist or it has no value)
        /// </summary>

        public static bool tryGetValue<T>( Element element, CParamId paramId, ref T value )
        {
            bool result;
            using( CElementParameters p = new CElementParameters( element ) )
                result = p.tryGetValue<T>( paramId, ref value );
            return result;
        }

        /// <summary>
        /// Sets double value of an element parameter and returns true on success
        /// </summary>

        public static bool setValue( Element element, Guid paramGuid, double value, DisplayUnitType unit )
        {
            // Throws InvalidOperationException when the parameter exists but is not stored as a
            // double.
            bool result;
            using( CElementParameters p = new CElementParameters( element ) )
                result = p.setValue( paramGuid, value, unit );
            return result;
        }

        /// <summary>
        /// Sets double value of an element parameter and returns true on success
        /// </summary>

        public static bool setValue( Element element, string paramName, double value, DisplayUnitType unit )
        {
            bool result;
            using( CElementParameters p = new CElementParameters( element ) )
                result = p.setValue( paramName, value, unit );
            return result;
        }

        /// <summary>
        /// Sets double value of an element parameter and returns true on success
        /// </summary>

        public static bool setValue( Element element, BuiltInParameter paramId, double value, DisplayUnitType unit )
        {
            bool result;
            using( CElementParameters p = new CElementParameters( element ) )
                result = p.setValue( paramId, value, unit );
            return result;
        }

        /// <summary>
        /// Sets double value of an element parameter and returns true on success
        /// </summary>

        public static bool setValue( Element element, CSharedParamId paramId, double value, DisplayUnitType unit )
        {
            bool result;
            using( CElementParameters p = new CElementParameters( element ) )
                result = p.setValue( paramId, value, unit );
            return result;
        }

        /// <summary>
        /// Sets double value of an element parameter and returns true on success
        /// </summary>

        public static bool setValue( Element element, CParamId paramId, double value, DisplayUnitType unit )
        {
            bool result;
            using( CElementParameters p = new CElementParameters( element ) )
                result = p.setValue( paramId, value, unit );
            return result;
        }

        /// <summary>
        /// Sets a generic parameter value
        /// </summary>

        public static bool setValue<T>( Element element, Guid paramGuid, T value )
        {
            bool result;
            using( CElementParameters p = new CElementParameters( element ) )
                result = p.setValue<T>( paramGuid, value );
            return result;
        }

        /// <summary>
        /// Sets a generic parameter value
        /// </summary>

        public static bool setValue<T>( Element element, string paramName, T value )
        {
            bool result;
            using( CElementParameters p = new CElementParameters( element ) )
                result = p.setValue<T>( paramName, value );
            return result;
        }

        /// <summary>
        /// Sets a generic parameter value
        /// </summary>

        public static bool setValue<T>( Element element, BuiltInParameter paramId, T value )
        {
            bool result;
            using( CElementParameters p = new CElementParameters( element ) )
                result = p.setValue<T>( paramId, value );
            return result;
        }
        
        /// <summary>
        /// Sets a generic parameter value
        /// </summary>

        public static bool setValue<T>( Element element, CSharedParamId paramId, T value )
        {
            bool result;
            using( CElementParameters p = new CElementParameters( element ) )
                result = p.setValue<T>( paramId, value );
            return result;
        }

        /// <summary>
        /// Sets a generic parameter value
        /// </summary>

        public static bool setValue<T>( Element element, CParamId paramId, T value )
        {
            bool result;
            using( CElementParameters p = new CElementParameters( element ) )
                result = p.setValue<T>( paramId, value );
            return result;
        }

        /// <summary>
        /// Returns value of a double parameter.
        /// Throws on error
        /// </summary>

        static double getValue( Element element, Guid paramGuid, DisplayUnitType unit )
        {
            // Private helper; it throws instead of returning false when the parameter is missing
            // or not a double.
            double result;
            using( CElementParameters p = new CElementParameters( element ) )
                result = p.getValue( paramGuid, unit );
            return result;
        }

        /// <summary>
        /// Returns value of a double parameter
        /// Throws on error
        /// </summary>

        static double getValue( Element element, string paramName, DisplayUnitType unit )
        {
            double result;
            using( CElementParameters p = new CElementParameters( element ) )
                result = p.getValue( paramName, unit );
            return result;
        }

        /// <summary>
        /// Returns value of a double parameter.
        /// Throws on error
        /// </summary>

        static double getValue( Element element, BuiltInParameter paramId, DisplayUnitType unit )
        {
            double result;
            using( CElementParameters p = new CElementParameters( element ) )
                result = p.getValue( paramId, unit );
            return result;
        }
        
        /// <summary>
        /// Returns value of a double parameter.
        /// Throws on error
        /// </summary>

        static double getValue( Element element, CSharedParamId paramId, DisplayUnitType unit )
        {
            double result;
            using( CElementParameters p = new CElementParameters( element ) )
                result = p.getValue( paramId, unit );
            return result;
        }

        /// <summary>
        /// Returns value of a double parameter.
        /// Throws on error
        /// </summary>

        static double getValue( Element element, CParamId paramId, DisplayUnitType unit )
        {
            double result;
            using( CElementParameters p = new CElementParameters( element ) )
                result = p.getValue( paramId, unit );
            return result;
        }

        /// <summary>
        /// Returns value of a double parameter
        /// Throws on error
        /// </summary>

        double getValue( Guid paramGuid, DisplayUnitType unit )
        {
            CParameter param = null;
            param = parameter( paramGuid );
            // The message names the missing key so the failing lookup can be identified from the
            // exception alone.
            if( param == null || param.parameter == null )
                throw new InvalidOperationException( "Parameter not found: " + paramGuid.ToString() );
            if( param.storageType != StorageType.Double )
                throw new InvalidOperationException( "Invalid storage type" );
            // Converted to the requested display unit by the wrapper.
            return param.asDouble( unit );
        }

        /// <summary>
        /// Returns value of a double parameter
        /// Throws on error
        /// </summary>

        double getValue( string paramName, DisplayUnitType unit )
        {
            CParameter param = null;
            param = parameter( paramName );
            if( param == null || param.parameter == null )
                throw new InvalidOperationException( "Parameter not found: " + paramName );
            if( param.storageType != StorageType.Double )
                throw new InvalidOperationException( "Invalid storage type" );
            return param.asDouble( unit );
        }

        /// <summary>
        /// Returns value of a double parameter
        /// Throws on error
        /// </summary>

        double getValue( BuiltInParameter paramId, DisplayUnitType unit )
        {
            CParameter param = null;
            param = parameter( paramId );
            // Enum.GetName gives null for a value with no name, so the message then ends after the
            // prefix.
            if( param == null || param.parameter == null )
                throw new InvalidOperationException( "Parameter not found: BuiltInParameter." + Enum.GetName( typeof( BuiltInParameter ), paramId ) );
            if( param.storageType != StorageType.Double )
                throw new InvalidOperationException( "Invalid storage type" );
            return param.asDouble( unit );
        }
        
        /// <summary>
        /// Returns value of a double parameter
        /// Throws on error
        /// </summary>

        double getValue( CSharedParamId paramId, DisplayUnitType unit )
        {
            CSharedParameter param = null;
            param = parameter( paramId );
            if( param == null || param.parameter == null )
                throw new InvalidOperationException( "Parameter not found: CSharedParamId." + Enum.GetName( typeof( CSharedParamId ), paramId ) );
            if( param.storageType != StorageType.Double )
                throw new InvalidOperationException( "Invalid storage type" );
            return param.asDouble( unit );
        }

        /// <summary>
        /// Returns value of a double parameter
        /// Throws on error
        /// </summary>

        double getValue( CParamId paramId, DisplayUnitType unit )
        {
            CParameter param = null;
            param = parameter( paramId );
            if( param == null || param.parameter == null )
                throw new InvalidOperationException( "Parameter not found: CParamId." + Enum.GetName( typeof( CParamId ), paramId ) );
            if( param.storageType != StorageType.Double )
                throw new InvalidOperationException( "Invalid storage type" );
            return param.asDouble( unit );
        }

        /// <summary>
        /// Returns value of a generic parameter.
        /// Throws on error
        /// </summary>

        static T getValue<T>( Element element, Guid paramGuid )
        {
            T result;
            using( CElementParameters p = new CElementParameters( element ) )
                result = p.getValue<T>( paramGuid );
            return result;
        }

        /// <summary>
        /// Returns value of a generic parameter.
        /// Throws on error
        /// </summary>

        static T getValue<T>( Element element, string paramName )
        {
            T result;
            using( CElementParameters p = new CElementParameters( element ) )
                result = p.getValue<T>( paramName );
            return result;
        }

        /// <summary>
        /// Returns value of a generic parameter.
        /// Throws on error
        /// </summary>

        static T getValue<T>( Element element, BuiltInParameter paramId )
        {
            T result;
            using( CElementParameters p = new CElementParameters( element ) )
                result = p.getValue<T>( paramId );
            return result;
        }
        
        /// <summary>
        /// Returns value of a generic parameter.
        /// Throws on error
        /// </summary>

        static T getValue<T>( Element element, CSharedParamId paramId )
        {
            T result;
            using( CElementParameters p = new CElementParameters( element ) )
                result = p.getValue<T>( paramId );
            return result;
        }

        /// <summary>
        /// Returns value of a generic parameter.
        /// Throws on error
        /// </summary>

        static T getValue<T>( Element element, CParamId paramId )
        {
            T result;
            using( CElementParameters p = new CElementParameters( element ) )
                result = p.getValue<T>( paramId );
            return result;
        }

        #region IDisposable Members

        /// <summary>
        /// Performs all cleanup operations on an object
        /// </summary>

        protected virtual void Dispose( bool isDisposing )
        {
            // Only managed cleanup is done, and only on an explicit Dispose; the finalizer path
            // does nothing here.
            if( isDisposing )
            {
                releaseResources();
            }
        }

        /// <summary>
        /// Performs all cleanup operations on an object
        /// </summary>

        public void Dispose()
        {
            Dispose( true );
            // No finalizer work is needed after an explicit Dispose, so finalization is
            // suppressed.
            GC.SuppressFinalize( this );
        }

        #endregion //IDisposable Members
    }
} //Welvidor.RevitCommonUtils
