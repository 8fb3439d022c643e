/*
 * An AHU connection with an AutoCAD handle plus its own position, direction and normal, which
 * every constructor and data-contract deserialization resets to defaults.
 */
using System.Runtime.Serialization;
using System.Windows.Media.Media3D;

namespace BelviLix.Plugins.Models.AHU
{
	[DataContract]
	public class AutoCADAhuConnection : AhuConnection
	{
		public AutoCADAhuConnection()
		{
			this.InitializeProperties();
		}

		public AutoCADAhuConnection( string id ) : base( id )
		{
			this.InitializeProperties();
		}

		public AutoCADAhuConnection( string id, string system_type, double dim1, double dim2, Point3D pos_mp, Vector3D dir_mp, Vector3D nor_mp, string connection_type )
			: base( id, system_type, string.Empty, dim1, dim2, pos_mp, dir_mp, nor_mp, connection_type )
		{
			this.InitializeProperties();
		}

		[DataMember]
		public string Handle { get; set; }

		public Point3D Position { get; set; }

		public Vector3D Direction { get; set; }

		public Vector3D Normal { get; set; }

		[OnDeserializing]
		private void OnDeserializingMethod( StreamingContext context )
		{
			// Data-contract deserialization skips constructors, so this sets the defaults instead;
			// only Handle is a DataMember, so the geometry always comes back as these defaults.
			this.InitializeProperties();
		}

		private void InitializeProperties()
		{
			this.Handle = string.Empty;
			this.Position = new Point3D( 0.0, 0.0, 0.0 );
			// The defaults are perpendicular: direction along +X, normal along +Z.
			this.Direction = new Vector3D( 1.0, 0.0, 0.0 );
			this.Normal = new Vector3D( 0.0, 0.0, 1.0 );
		}
	}
}
