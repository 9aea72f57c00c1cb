/*
 * Maps a Delphi-style Text record onto .NET streams. Open picks a reader or a writer from the
 * requested mode. Close flushes and releases them and puts the record back in the closed mode.
 */
using System;
using System.IO;

namespace Borland.Delphi
{
	[TUnitName("Borland.Delphi.System")]
	public class EClassDelegatorError : Exception
	{
		public EClassDelegatorError()
		{
		}

		public EClassDelegatorError(string message) : base(message)
		{
		}

		public EClassDelegatorError(string message, Exception innerException) : base(message, innerException)
		{
		}
	}

	internal class TTextFileDeviceFactory : ITextDeviceFactory
	{
		private const ushort fmClosed = 0xD7B0;

		private const ushort fmInput = 0xD7B1;

		private const ushort fmOutput = 0xD7B2;

		private const ushort fmInOut = 0xD7B3;

		public int Open(Text t, ushort Mode)
		{
			int Result = 0;
			// The difference from fmInput is -1 to 2 for fmClosed and the three open modes, so
			// those pass. For other modes Open leaves the record unchanged, and Result stays 0
			// either way.
			if (t.Mode - fmInput <= 2)
			{
				if (Mode == fmInput)
				{
					// The final true lets a byte-order mark in the file override AnsiEncoding.
					t.Reader = new StreamReader(t.Filename, Borland.Delphi.Units.System.AnsiEncoding, true);
					t.Writer = null;
				}
				else if ((Mode & fmOutput) == fmOutput)
				{
					// The append flag is true only for fmInOut, so fmOutput truncates the file and
					// fmInOut adds to its end.
					t.Writer = new StreamWriter(t.Filename, Mode == fmInOut);
					t.Reader = null;
				}
				if (Result == 0)
				{
					t.Mode = Mode;
				}
			}
			return Result;
		}

		public int Close(Text t)
		{
			if (t.Reader != null)
			{
				((StreamReader)t.Reader).BaseStream.Close();
			}
			// Flushing first writes out buffered text before the underlying stream closes.
			if (t.Writer != null)
			{
				((StreamWriter)t.Writer).Flush();
				((StreamWriter)t.Writer).BaseStream.Close();
			}
			t.Reader = null;
			t.Writer = null;
			t.Mode = fmClosed;
			int Result = 0;
			return Result;
		}

		public TTextFileDeviceFactory()
		{
		}
	}
}
