/*
 * Holds four connection-data objects, one each for supply, exhaust, outdoor and extract. They are
 * created in the constructor and fixed for the object's life by readonly. Dispose follows the
 * standard pattern: the public Dispose calls Dispose(true) and then suppresses finalization.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using System.Windows;
using Welvidor;
using Welvidor.Solribex;
using System.Windows.Forms;

namespace Welvidor.Solribex
{
	public class CSelectedDucts : IDisposable
	{
		public readonly CExConnectionData supply;
		public readonly CExConnectionData exhaust;
		public readonly CExConnectionData outdoor;
		public readonly CExConnectionData extract;

		public CSelectedDucts()
		{
			this.supply = new CExConnectionData();
			this.exhaust = new CExConnectionData();
			this.outdoor = new CExConnectionData();
			this.extract = new CExConnectionData();
		}

		/// <summary>
		/// The nested try/finally disposes extract, outdoor, exhaust, then supply, so an exception
		/// from one still lets the remaining ones run.
		/// </summary>
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					((IDisposable)(this.extract)).Dispose();
				}
				finally
				{
					try
					{
						((IDisposable)(this.outdoor)).Dispose();
					}
					finally
					{
						try
						{
							((IDisposable)(this.exhaust)).Dispose();
						}
						finally
						{
							((IDisposable)(this.supply)).Dispose();
						}
					}
				}
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

	}
}
