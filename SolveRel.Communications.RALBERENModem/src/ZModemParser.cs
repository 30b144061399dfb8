using System;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

namespace SolveRel.Communications.RALBERENModem
{
	/// <summary>
	/// A simple Zmodem parser class capable of independently recognizing, checking,
	/// and reporting a standard Z modem frame header, byte-by-byte data block,
	/// and Z modem frame end.  The code assumes a host-application <see cref="AddByte"/>
	/// processing loop and reports information found through a set of <see cref="ZModemParser"/>
	/// events.
	/// </summary>
	/// <remarks>
	/// We save data from the beginning of each frame header we find until a complete
	/// frame header or frame end has been recognized, at which point we discard that old
	/// data.  This is also done to protect against going off the end of the 4096-byte
	/// buffer.
	/// </remarks>
	public class ZModemParser
	{
		#region Private Constants
		// The size of our local buffer
		private const int ACCUMULATION_BUFFER_SIZE = 4096;
		#endregion


		#region Private Fields
		// A place to house all of our accumulation, that is the series of bytes involved in
		// receiving the current Z-modem frame header...
		private byte[] _AccumulationBuffer;

		// This is the location at which we will store the next available byte in the buffer
		private int _BufferIndex;

		// This is the index at which we found a header start
		private int _HeaderStartIndex;

		// This is the index in the accumulation buffer where a Zmodem frame end started...
		private int _FrameEndStartIndex;

		// This is the index in the accumulation buffer where the data block starts...
		private int _DataBlockStartIndex;

		// This is our rolling parse state for headers, which depend on the header flavor...
		private HeaderParseState _CurrentHeaderParseState;

		// Are we working on an escaped byte in the header detection routine?
		private bool _HeaderWorkingEscapedByte;	

		// Our rolling parse state for frame ends, which are the same for all frame types
		private FrameEndParseState _CurrentFrameEndParseState;

		// Are we working on an escaped byte in the frame end detection routine?
		private bool _FrameEndWorkingEscapedByte;

		// The flavor of the in-progress frame header and its type...
		private Constants _CurrentHeaderFlavor;
		private FrameEndType _CurrentFrameTypeEnd;

		// A tracking of the last frame header flavor that was encountered.  This is useful
		// for knowing what frame end flavor to expect...
		private Constants _MostRecentHeaderFlavor; 

		// Our two parse products...
		private FrameHeader _CurrentFrameHeader;
		private DataBlock   _CurrentDataBlock;

		// Our parser control
		private ParserControl _RunState; 
		#endregion


		#region Nested Types

		/// <summary>
		/// Special protocol characters and header flavors.
		/// </summary>
		public enum Constants : byte
		{
			None = 0,
			ZDLE = 24,
			ZDLEE = 72,
			ZPAD = 42,
			ZBIN = 65,
			ZHEX = 66,
			ZBIN32 = 67,
		}

		/// <summary>
		/// The frame end (data subpacket terminator) types.
		/// </summary>
		public enum FrameEndType : byte
		{
			None = 0,
			ZCRCE = 104,
			ZCRCG = 105,
			ZCRCQ = 106,
			ZCRCW = 107,
		}

		/// <summary>
		/// The Z modem frame types.
		/// </summary>
		public enum FrameType : byte
		{
			ZRQINIT = 0,
			ZRINIT = 1,
			ZSINIT = 2,
			ZACK = 3,
			ZFILE = 4,
			ZSKIP = 5,
			ZNAK = 6,
			ZABORT = 7,
			ZFIN = 8,
			ZRPOS = 9,
			ZDATA = 10,
			ZEOF = 11,
			ZFERR = 12,
			ZCRC = 13,
			ZCHALLENGE = 14,
			ZCOMPL = 15,
			ZCAN = 16,
			ZFREECNT = 17,
			ZCOMMAND = 18,
			ZSTDERR = 19,
			ZMAXFRAMETYPE = 20,
		}

		/// <summary>
		/// The control states of the parser.
		/// </summary>
		public enum ParserControl : int
		{
			Manual = 0,
			AutomaticReceiver = 1,
			AutomaticSender = 2,
		}

		// The rolling parse states of the frame end recognizer...
		private enum FrameEndParseState : int
		{
			NoFrameEnd = 0,
			ZDLE = 1,
			FrameEndType = 2,
			CRC1 = 3,
			CRC2 = 4,
			CRC3 = 5,
			CRC4 = 6,
		}

		// The rolling parse states of the header recognizer...
		private enum HeaderParseState : int
		{
			NoHeader = 0,
			ZPad1 = 1,
			ZPad2 = 2,
			ZDLE = 3,
			HeaderFlavor = 4,
			FrameType_0 = 5,
			FrameType_1 = 6,
			P0_0 = 7,
			P0_1 = 8,
			P1_0 = 9,
			P1_1 = 10,
			P2_0 = 11,
			P2_1 = 12,
			P3_0 = 13,
			P3_1 = 14,
			CRC1_0 = 15,
			CRC1_1 = 16,
			CRC2_0 = 17,
			CRC2_1 = 18,
			CRC3 = 19,
			CRC4 = 20,
			TrailingCR = 21,
			TrailingLF = 22,
			TrailingXON = 23,
		}

		#endregion Nested Types


		#region Private Methods

		#region RaiseAccumulationBufferReset
		/// <summary>
		/// Call any registered delegates with the amount of data discarded during a parser reset.
		/// </summary>
		private void RaiseAccumulationBufferReset(int discard_size)
		{
			// We only want to call the delegates up front if they exist and the discarded size
			// is more than zero...
			if ((AccumulationBufferReset != null) && (discard_size > 0))
			{
				// Now, we iterate the delegates and pass our local header...
				this.AccumulationBufferReset(discard_size);
			}
		} 
		#endregion


		#region ResetAccumulationBuffer
		/// <summary>
		/// This method clears all buffer variables to allow receipt into an empty 
		/// buffer again.
		/// </summary>
		private void ResetAccumulationBuffer()
		{
			// A fresh array is allocated instead of clearing the old one. Any DataBlock already
			// handed out keeps its own trimmed copy of the data.
			_AccumulationBuffer = new byte[ACCUMULATION_BUFFER_SIZE];
			_BufferIndex = 0;
			_HeaderStartIndex = 0;
			_FrameEndStartIndex = 0;
			_DataBlockStartIndex = 0;
			_FrameEndWorkingEscapedByte = false;
			_HeaderWorkingEscapedByte = false;

			// Save the header flavor, if present, so every data subpacket after a header keeps it...
			if (_CurrentHeaderFlavor != Constants.None)
				_MostRecentHeaderFlavor = _CurrentHeaderFlavor;

			// Reset our rolling parse states...
			_CurrentHeaderParseState = HeaderParseState.NoHeader;
			// Both recognisers return to idle, so a header or terminator that was partly matched
			// is abandoned.
			_CurrentFrameEndParseState = FrameEndParseState.NoFrameEnd;
			_CurrentHeaderFlavor = Constants.None;
			_CurrentFrameTypeEnd = FrameEndType.None;
		} 
		#endregion


		#region SetRunState
		/// <summary>
		/// Sets the current state of the running state control.
		/// </summary>
		private void SetRunState(ParserControl new_state)
		{
			_RunState = new_state;
		} 
		#endregion


		#region ToNibbleFromASCII
		/// <summary>
		/// Returns the low nibble represented by the parameter character.
		/// </summary>
		/// <param name="character">The ASCII character to translate to a nibble</param>
		/// <param name="nibble">The nibble represented by the character, or zero</param>
		/// <returns>True if the character is a lowercase ASCII hex digit, otherwise false</returns>
		private bool ToNibbleFromASCII(byte character, out byte nibble)
		{
			bool retval = false;
			nibble = 0;

			// Only '0'-'9' and lowercase 'a'-'f' are accepted, so an uppercase hex digit aborts
			// the header. For example, 'c' (0x63) minus 0x57 gives 12.
			if (((byte)character >= 0x30) && ((byte)character <= 0x39))
			{
				nibble = ((byte)(character - 0x30));
				retval = true;
			}
			else if (((byte)character >= 0x61) && ((byte)character <= 0x66))
			{
				nibble = ((byte)(character - (0x61 - 10)));
				retval = true;
			}

			return retval;
		} 
		#endregion


		#endregion Private Methods


		#region Events


		#region FrameHeaderReceived
		/// <summary>Delegate signature for FrameHeaderReceived</summary>
		public delegate void FrameHeaderReceivedHandler(FrameHeader header);

		/// <summary>
		/// This event is fired when a complete packet header ("**<ZDLE>[ABC]...") is
		/// recognized in the input stream and its CRC comparison succeeds.
		/// </summary>
		public event FrameHeaderReceivedHandler FrameHeaderReceived;
		#endregion


		#region FrameHeaderCRCError
		/// <summary>Delegate signature for FrameHeaderCRCError</summary>
		public delegate void FrameHeaderCRCErrorHandler(FrameHeader header);

		/// <summary>
		/// This event is fired when a complete packet header ("**<ZDLE>[ABC]...") is
		/// recognized in the input stream and its CRC comparison fails.
		/// </summary>
		public event FrameHeaderCRCErrorHandler FrameHeaderCRCError;
		#endregion


		#region DataBlockReceived
		/// <summary>Delegate signature for DataBlockReceived</summary>
		public delegate void DataBlockReceivedHandler(DataBlock block);

		/// <summary>
		/// This event is fired when the end of a data block is recognized in the input
		/// buffer.
		/// </summary>
		public event DataBlockReceivedHandler DataBlockReceived;
		#endregion


		#region DataBlockCRCError
		/// <summary>Delegate signature for DataBlockCRCError</summary>
		public delegate void DataBlockCRCErrorHandler(DataBlock block);

		/// <summary>
		/// This event is fired when the end of a data block is recognized in the input
		/// buffer and its 16-bit CRC comparison fails.
		/// </summary>
		public event DataBlockCRCErrorHandler DataBlockCRCError;
		#endregion


		#region AccumulationBufferReset
		/// <summary>Delegate signature for AccumulationBufferReset</summary>
		public delegate void AccumulationBufferResetHandler(int discarded_byte_count);

		/// <summary>
		///	This event is fired when the accumulation buffer reports that it is resetting
		///	itself in response to the recognition of a valid packet, or on reaching its
		///	size limit (4096 bytes currently).  The number of discarded bytes is passed.
		/// </summary>
		public event AccumulationBufferResetHandler AccumulationBufferReset; 
		#endregion


		#endregion Events


		#region private Driver Methods

		#region DriveHeaderParser
		/// <summary>
		/// This method is called from AddByte to drive the header recognition
		/// parser one step.  Its return value indicates whether it has removed a
		/// full valid packet from the parse buffer (true), or whether it's still
		/// parsing for one.
		/// </summary>
		private bool DriveHeaderParser(byte received_byte)
		{
			byte temp;
			ushort crc_calc;
			byte crc_high;
			byte crc_low;

			// First, we set aside any byte that IS meaningful if it's part of one
			// of the escaped streams (ZBIN/32)...
			if ((_CurrentHeaderFlavor == Constants.ZBIN) ||
				(_CurrentHeaderFlavor == Constants.ZBIN32))
			{
				// Check for the escape character.  If we've got one, set the
				// escape flag...
				if (_HeaderWorkingEscapedByte == true)
				{
					// The last byte was escaped, so we will re-interpret the
					// received byte and DLE it...
					received_byte ^= 0x40;
					// An escaped byte is the byte after ZDLE XORed with 0x40. For example, 0x58
					// following ZDLE yields 0x18. This applies only to ZBIN and ZBIN32 headers,
					// since hex headers carry only ASCII digits.
					_HeaderWorkingEscapedByte = false;
				}
				else
				{
					// We will set this to indicate that the next byte is escaped
					// and deal with it the next time through the routine...
					if (received_byte == (byte)Constants.ZDLE)
					{
						// Check to see what we saw before we allow for the special
						// case of starting with an out-of-band escape...
						switch (_CurrentHeaderParseState)
						{
							// ZDLE starts an escape only in states that expect a binary field
							// byte. In any other state it falls through to the main switch, where
							// it can still match the ZDLE of a header preamble.
							case HeaderParseState.HeaderFlavor:
							case HeaderParseState.FrameType_1:
							case HeaderParseState.P0_0:
							case HeaderParseState.P1_0:
							case HeaderParseState.P2_0:
							case HeaderParseState.P3_0:
							case HeaderParseState.CRC1_0:
							case HeaderParseState.CRC2_0:
							case HeaderParseState.CRC3:
								_HeaderWorkingEscapedByte = true;
								return false;
							default:
								_HeaderWorkingEscapedByte = false;
								break;
						} // end switch (_CurrentHeaderParseState)
					}
					else
					{
						// No joy this time either...
						_HeaderWorkingEscapedByte = false;
					}

				} // end else (_HeaderWorkingEscapedByte == true)

			}  // end  if ((_CurrentHeaderFlavor == Constants.ZBIN) || ...


			// Now, we can get down to the real business...
			switch (_CurrentHeaderParseState)
			{
				case HeaderParseState.NoHeader:
					if (received_byte == (byte)Constants.ZPAD)
					{
						// Don't forget to log the start of this packet in the
						// buffer...
						_HeaderStartIndex = _BufferIndex;

						// We found a start-of-frame header.  Construct a new
						// FrameHeader that we'll use to track this frame's progress
						// until we can dispatch it to the registered delegates for
						// a Frame Header Received event...
						_CurrentFrameHeader = new FrameHeader();

						// Now set the parser state..
						_CurrentHeaderParseState = HeaderParseState.ZPad1;
					}
					else
					{
						_CurrentHeaderParseState = HeaderParseState.NoHeader;
					}
					break;

				case HeaderParseState.ZPad1:
					if (received_byte == (byte)Constants.ZPAD)
					{
						_CurrentHeaderParseState = HeaderParseState.ZPad2;
					}
					else if (received_byte == (byte)Constants.ZDLE)
					{
						// Originator mistakenly provided only one ZPad at the start...
						_CurrentHeaderParseState = HeaderParseState.ZDLE;
					}
					else
					{
						_CurrentHeaderParseState = HeaderParseState.NoHeader;
					}
					break;

				case HeaderParseState.ZPad2:
					if (received_byte == (byte)Constants.ZDLE)
					{
						_CurrentHeaderParseState = HeaderParseState.ZDLE;
					}
					else
					{
						_CurrentHeaderParseState = HeaderParseState.NoHeader;
					}
					break;
				case HeaderParseState.ZDLE:
					if (received_byte == (byte)Constants.ZBIN)
					{
						_CurrentHeaderFlavor = Constants.ZBIN;
						_CurrentHeaderParseState = HeaderParseState.HeaderFlavor;

						// Plug in our header flavor...
						_CurrentFrameHeader.Flavor = (byte)Constants.ZBIN;
					}
					else if (received_byte == (byte)Constants.ZBIN32)
					{
						_CurrentHeaderFlavor = Constants.ZBIN32;
						_CurrentHeaderParseState = HeaderParseState.HeaderFlavor;

						// Plug in our header flavor...
						_CurrentFrameHeader.Flavor = (byte)Constants.ZBIN32;
					}
					else if (received_byte == (byte)Constants.ZHEX)
					{
						_CurrentHeaderFlavor = Constants.ZHEX;
						_CurrentHeaderParseState = HeaderParseState.HeaderFlavor;

						// Plug in our header flavor...
						_CurrentFrameHeader.Flavor = (byte)Constants.ZHEX;
					}
					else
					{
						_CurrentHeaderParseState = HeaderParseState.NoHeader;
					}
					break;

				case HeaderParseState.HeaderFlavor:
					switch (_CurrentHeaderFlavor)
					{
						case Constants.ZHEX:
							// We don't need to set any escape flags at this point,
							// because ZHEX by definition sends ASCII-coded hex
							// characters down the wire...
							if (ToNibbleFromASCII(received_byte, out temp) == true)
							{
								// Hex fields arrive as two digits, high nibble first. For example,
								// "0a" gives 0x00 then 0x0a, so Type is 10.
								_CurrentFrameHeader.Type = (byte)(temp << 4);
								_CurrentHeaderParseState = HeaderParseState.FrameType_0;
							}
							else
							{
								_CurrentHeaderParseState = HeaderParseState.NoHeader;
							}
							break;

						case Constants.ZBIN:
						case Constants.ZBIN32:
							// Only frame types below the maximum are accepted...
							if (received_byte < 0x14)
							{
								// Don't forget to log the type...
								_CurrentFrameHeader.Type = received_byte;

								// ...and look for the next byte...
								_CurrentHeaderParseState = HeaderParseState.FrameType_1;
							}
							else
							{
								_CurrentHeaderParseState = HeaderParseState.NoHeader;
							}
							break;

						default:
							_CurrentHeaderParseState = HeaderParseState.NoHeader;
							break;
					}
					break;

				case HeaderParseState.FrameType_0:
					if (_CurrentHeaderFlavor == Constants.ZHEX)
					{
						if (ToNibbleFromASCII(received_byte, out temp) == true)
						{
							// Log the type...
							_CurrentFrameHeader.Type += temp;

							// Check the value as received on the wire to make
							// sure it's a reasonable type - if so, change state,
							// otherwise, give up...
							if (_CurrentFrameHeader.Type < (byte)FrameType.ZMAXFRAMETYPE)
							{
								_CurrentHeaderParseState = HeaderParseState.FrameType_1;
							}
							else
							{
								_CurrentHeaderParseState = HeaderParseState.NoHeader;
							}
						}
						else
						{
							_CurrentHeaderParseState = HeaderParseState.NoHeader;
						}
					}
					else
					{
						// We better never be here (ZBIN should never get to FrameType_0)...
						_CurrentHeaderParseState = HeaderParseState.NoHeader;
					}
					break;

				case HeaderParseState.FrameType_1:
					switch (_CurrentHeaderFlavor)
					{
						case Constants.ZHEX:
							if (ToNibbleFromASCII(received_byte, out temp) == true)
							{
								// Log the first party value...
								_CurrentFrameHeader.P0 = (byte)(temp << 4);
								_CurrentHeaderParseState = HeaderParseState.P0_0;
							}
							else
							{
								_CurrentHeaderParseState = HeaderParseState.NoHeader;
							}
							break;

						case Constants.ZBIN:
						case Constants.ZBIN32:
							// Log the first party value...
							_CurrentFrameHeader.P0 = received_byte;
							_CurrentHeaderParseState = HeaderParseState.P0_0;
							break;
					}
					break;

				case HeaderParseState.P0_0:
					switch (_CurrentHeaderFlavor)
					{
						case Constants.ZHEX:
							if (ToNibbleFromASCII(received_byte, out temp) == true)
							{
								// Update the stored value with the low nibble...
								_CurrentFrameHeader.P0 += temp;
								_CurrentHeaderParseState = HeaderParseState.P0_1;
							}
							else
							{
								_CurrentHeaderParseState = HeaderParseState.NoHeader;
							}
							break;

						case Constants.ZBIN:
						case Constants.ZBIN32:
							// Log the second party value...
							_CurrentFrameHeader.P1 = received_byte;
							_CurrentHeaderParseState = HeaderParseState.P1_0;
							break;
					}
					break;

				case HeaderParseState.P0_1:
					if (_CurrentHeaderFlavor == Constants.ZHEX)
					{
						if (ToNibbleFromASCII(received_byte, out temp) == true)
						{
							// Log the second party value...
							_CurrentFrameHeader.P1 += (byte)(temp << 4);
							_CurrentHeaderParseState = HeaderParseState.P1_0;
						}
						else
						{
							_CurrentHeaderParseState = HeaderParseState.NoHeader;
						}
					}
					else
					{
						// We better never be here (ZBIN should never get to P0_1)...
						_CurrentHeaderParseState = HeaderParseState.NoHeader;
					}
					break;

				case HeaderParseState.P1_0:
					switch (_CurrentHeaderFlavor)
					{
						case Constants.ZHEX:
							if (ToNibbleFromASCII(received_byte, out temp) == true)
							{
								// Log the second party value...
								_CurrentFrameHeader.P1 += temp;
								_CurrentHeaderParseState = HeaderParseState.P1_1;
							}
							else
							{
								_CurrentHeaderParseState = HeaderParseState.NoHeader;
							}
							break;

						case Constants.ZBIN:
						case Constants.ZBIN32:
							// Log the third party value...
							_CurrentFrameHeader.P2 = received_byte;
							_CurrentHeaderParseState = HeaderParseState.P2_0;
							break;
					}
					break;

				case HeaderParseState.P1_1:
					if (_CurrentHeaderFlavor == Constants.ZHEX)
					{
						if (ToNibbleFromASCII(received_byte, out temp) == true)
						{
							// Log the third party value...
							_CurrentFrameHeader.P2 += (byte)(temp << 4);
							_CurrentHeaderParseState = HeaderParseState.P2_0;
						}
						else
						{
							_CurrentHeaderParseState = HeaderParseState.NoHeader;
						}
					}
					else
					{
						// We better never be here (ZBIN should never get to P1_1)...
						_CurrentHeaderParseState = HeaderParseState.NoHeader;
					}
					break;


				case HeaderParseState.P2_0:
					switch (_CurrentHeaderFlavor)
					{
						case Constants.ZHEX:
							if (ToNibbleFromASCII(received_byte, out temp) == true)
							{
								// Log the third party value...
								_CurrentFrameHeader.P2 += temp;
								_CurrentHeaderParseState = HeaderParseState.P2_1;
							}
							else
							{
								_CurrentHeaderParseState = HeaderParseState.NoHeader;
							}
							break;

						case Constants.ZBIN:
						case Constants.ZBIN32:
							// Log the fourth party value...
							_CurrentFrameHeader.P3 = received_byte;

							// Update the finite state machine...
							_CurrentHeaderParseState = HeaderParseState.P3_0;
							break;
					}
					break;

				case HeaderParseState.P2_1:
					if (_CurrentHeaderFlavor == Constants.ZHEX)
					{
						if (ToNibbleFromASCII(received_byte, out temp) == true)
						{
							// Log the fourth party value...
							_CurrentFrameHeader.P3 += (byte)(temp << 4);
							_CurrentHeaderParseState = HeaderParseState.P3_0;
						}
						else
						{
							_CurrentHeaderParseState = HeaderParseState.NoHeader;
						}
					}
					else
					{
						// We better never be here (ZBIN should never get to P2_1)...
						_CurrentHeaderParseState = HeaderParseState.NoHeader;
					}
					break;


				case HeaderParseState.P3_0:
					switch (_CurrentHeaderFlavor)
					{
						case Constants.ZHEX:
							if (ToNibbleFromASCII(received_byte, out temp) == true)
							{
								// Log the fourth party value...
								_CurrentFrameHeader.P3 += temp;

								// Update the finite state machine...
								_CurrentHeaderParseState = HeaderParseState.P3_1;
							}
							else
							{
								_CurrentHeaderParseState = HeaderParseState.NoHeader;
							}
							break;

						case Constants.ZBIN:
						case Constants.ZBIN32:
							// Log the first part of the CRC...
							_CurrentFrameHeader.CRC1 = received_byte;
							_CurrentHeaderParseState = HeaderParseState.CRC1_0;
							break;
					}
					break;

				case HeaderParseState.P3_1:
					if (_CurrentHeaderFlavor == Constants.ZHEX)
					{
						if (ToNibbleFromASCII(received_byte, out temp) == true)
						{
							// Log the first part of the CRC...
							_CurrentFrameHeader.CRC1 += (byte)(temp << 4);
							_CurrentHeaderParseState = HeaderParseState.CRC1_0;
						}
						else
						{
							_CurrentHeaderParseState = HeaderParseState.NoHeader;
						}
					}
					else
					{
						// We better never be here (ZBIN should never get to P3_1)...
						_CurrentHeaderParseState = HeaderParseState.NoHeader;
					}
					break;

				case HeaderParseState.CRC1_0:
					switch (_CurrentHeaderFlavor)
					{
						case Constants.ZHEX:
							if (ToNibbleFromASCII(received_byte, out temp) == true)
							{
								// Log the rest of the first CRC byte...
								_CurrentFrameHeader.CRC1 += temp;
								_CurrentHeaderParseState = HeaderParseState.CRC1_1;
							}
							else
							{
								_CurrentHeaderParseState = HeaderParseState.NoHeader;
							}
							break;

						case Constants.ZBIN:
							// Log the second CRC byte...
							_CurrentFrameHeader.CRC2 = received_byte;

							// Now, we can test the header as it stands...
							crc_calc = 0;

							// Type and the four P-field bytes...
							crc_calc = CRC.CalcCRC(_CurrentFrameHeader.Type, crc_calc);
							crc_calc = CRC.CalcCRC(_CurrentFrameHeader.P0, crc_calc);
							crc_calc = CRC.CalcCRC(_CurrentFrameHeader.P1, crc_calc);
							crc_calc = CRC.CalcCRC(_CurrentFrameHeader.P2, crc_calc);
							crc_calc = CRC.CalcCRC(_CurrentFrameHeader.P3, crc_calc);

							// Z modem CRC considerations...
							crc_calc = CRC.CalcCRC((byte)Constants.None, crc_calc);
							crc_calc = CRC.CalcCRC((byte)Constants.None, crc_calc);

							// CRC1 holds the high byte and CRC2 the low byte, matching the order
							// they arrived on the wire.
							crc_high = (byte)((crc_calc & 0xFF00) >> 8);
							crc_low = (byte)(crc_calc & 0x00FF);

							// Compare what we've got with what we read and report a
							// CRC error if it does not match up...
							if ((crc_high != _CurrentFrameHeader.CRC1) ||
								(crc_low != _CurrentFrameHeader.CRC2))
							{
								if (FrameHeaderCRCError != null)
								{
									FrameHeaderCRCError(_CurrentFrameHeader);
								}
							}
							else
							{
								if (FrameHeaderReceived != null)
								{
									// Raise the FrameHeaderReceived event for ZBIN...
									FrameHeaderReceived(_CurrentFrameHeader);
								}
							}

							// Reset the buffer...
							RaiseAccumulationBufferReset(_HeaderStartIndex);
							ResetAccumulationBuffer();

							// Disengage our protocol state map, because we're done...
							return true;

						case Constants.ZBIN32:
							// Log the second CRC byte...
							_CurrentFrameHeader.CRC2 = received_byte;

							// Update the finite state machine...
							_CurrentHeaderParseState = HeaderParseState.CRC2_0;
							break;
					}
					break;

				case HeaderParseState.CRC1_1:
					if (_CurrentHeaderFlavor == Constants.ZHEX)
					{
						if (ToNibbleFromASCII(received_byte, out temp) == true)
						{
							// Log the second CRC byte...
							_CurrentFrameHeader.CRC2 += (byte)(temp << 4);
							_CurrentHeaderParseState = HeaderParseState.CRC2_0;
						}
						else
						{
							_CurrentHeaderParseState = HeaderParseState.NoHeader;
						}
					}
					else
					{
						// We better never be here (ZBIN should never get to CRC1_1)...
						_CurrentHeaderParseState = HeaderParseState.NoHeader;
					}
					break;

				case HeaderParseState.CRC2_0:
					switch (_CurrentHeaderFlavor)
					{
						case Constants.ZHEX:
							if (ToNibbleFromASCII(received_byte, out temp) == true)
							{
								// Log the rest of the second CRC byte...
								_CurrentFrameHeader.CRC2 += temp;

								// Update the finite state machine...
								_CurrentHeaderParseState = HeaderParseState.CRC2_1;
							}
							else
							{
								_CurrentHeaderParseState = HeaderParseState.NoHeader;
							}
							break;

						case Constants.ZBIN32:
							// Log the third CRC byte...
							_CurrentFrameHeader.CRC3 = received_byte;

							// Update the finite state machine...
							_CurrentHeaderParseState = HeaderParseState.CRC3;
							break;
					}
					break;

				case HeaderParseState.CRC2_1:
					if (_CurrentHeaderFlavor == Constants.ZHEX)
					{
						// CR/LF or LF alone are the valid terminators
						// for a hex header...
						if (received_byte == 0x0D)		// '\r'
						{
							_CurrentHeaderParseState = HeaderParseState.TrailingCR;
						}
						else if (received_byte == 0x0A) // '\n'
						{
							_CurrentHeaderParseState = HeaderParseState.TrailingLF;
						}
						else
						{
							_CurrentHeaderParseState = HeaderParseState.NoHeader;
						}
					}
					else
					{
						// We better never be here (ZBIN should never get to CRC2_1)...
						_CurrentHeaderParseState = HeaderParseState.NoHeader;
					}
					break;

				case HeaderParseState.CRC3:
					if (_CurrentHeaderFlavor == Constants.ZBIN32)
					{
						// Log the fourth CRC byte...
						_CurrentFrameHeader.CRC4 = received_byte;

						// The ZBIN32 header completes after its fourth CRC byte. The CRC bytes are
						// stored for handlers rather than compared here.
						if (FrameHeaderReceived != null)
						{
							// Raise the FrameHeaderReceived event for ZBIN32...
							FrameHeaderReceived(_CurrentFrameHeader);
						}

						// Reset the buffer...
						RaiseAccumulationBufferReset(_HeaderStartIndex);
						ResetAccumulationBuffer();

						// Disengage our protocol state map, because we're done...
						return true;
					}
					break;

				case HeaderParseState.TrailingCR:
					if (_CurrentHeaderFlavor == Constants.ZHEX)
					{
						// After the CR, we expect the LF...
						if (received_byte == 0x0A) // '\n'
						{
							_CurrentHeaderParseState = HeaderParseState.TrailingLF;
						}
						else
						{
							_CurrentHeaderParseState = HeaderParseState.NoHeader;
						}
					}
					else
					{
						// We better never be here (ZBIN should never get to CR)...
						_CurrentHeaderParseState = HeaderParseState.NoHeader;
					}
					break;

				case HeaderParseState.TrailingLF:
					if (_CurrentHeaderFlavor == Constants.ZHEX)
					{
						// A hex header completes only on XON after LF, so CR LF XON and LF XON are
						// both accepted. The CRC is checked only at that point.
						if (received_byte == 0x11)		// XON
						{
							// Now, we can test the header as it stands...
							crc_calc = 0;

							// Type and the four P-field bytes...
							crc_calc = CRC.CalcCRC(_CurrentFrameHeader.Type, crc_calc);
							crc_calc = CRC.CalcCRC(_CurrentFrameHeader.P0, crc_calc);
							crc_calc = CRC.CalcCRC(_CurrentFrameHeader.P1, crc_calc);
							crc_calc = CRC.CalcCRC(_CurrentFrameHeader.P2, crc_calc);
							crc_calc = CRC.CalcCRC(_CurrentFrameHeader.P3, crc_calc);

							// ZHEX considerations...
							crc_calc = CRC.CalcCRC((byte)Constants.None, crc_calc);
							crc_calc = CRC.CalcCRC((byte)Constants.None, crc_calc);

							crc_high = (byte)((crc_calc & 0xFF00) >> 8);
							crc_low = (byte)(crc_calc & 0x00FF);

							// Compare what we've got with what we read and report a
							// CRC error if it does not match up...
							if ((crc_high != _CurrentFrameHeader.CRC1) ||
								(crc_low != _CurrentFrameHeader.CRC2))
							{
								if (FrameHeaderCRCError != null)
								{
									FrameHeaderCRCError(_CurrentFrameHeader);
								}
							}
							else
							{
								if (FrameHeaderReceived != null)
								{
									// Raise the FrameHeaderReceived event for ZHEX...
									FrameHeaderReceived(_CurrentFrameHeader);
								}
							}

							// Reset the buffer...
							RaiseAccumulationBufferReset(_HeaderStartIndex);
							ResetAccumulationBuffer();

							// Disengage our protocol state map, because we're done...
							return true;
						}
						else
						{
							_CurrentHeaderParseState = HeaderParseState.NoHeader;
						}
					}
					else
					{
						// We better never be here (ZBIN should never get to LF)...
						_CurrentHeaderParseState = HeaderParseState.NoHeader;
					}
					break;

				default:
					// Any state not handled above drops the partial header and returns to idle.
					_CurrentHeaderParseState = HeaderParseState.NoHeader;
					break;

			}	// end switch (_CurrentHeaderParseState)

			// If this routine gets this far, then it hasn't yet found a packet...
			return false;
		} 
		#endregion


		#region DriveFrameEndParser
		/// <summary>
		/// This method is called from AddByte to drive the frame end recognition
		/// parser one step.  Its return value indicates whether it has removed a
		/// full valid packet from the parse buffer (true), or whether it's still
		/// parsing for one.
		/// </summary>
		private bool DriveFrameEndParser(byte received_byte)
		{
			int data_count;
			bool kill_next;

			// We have to set aside any byte that IS meaningful if it's part of
			// the escaped streams...
			if (_FrameEndWorkingEscapedByte == true)
			{
				// The last byte was escaped, so we will re-interpret the
				// received byte and DLE it...
				received_byte ^= 0x40;
				_FrameEndWorkingEscapedByte = false;
			}
			else
			{
				// We will set this to indicate that the next byte is escaped
				// and deal with it the next time through the routine...
				if (received_byte == (byte)Constants.ZDLE)
				{
					// Check to see what we saw before we allow for the special
					// case of starting with an out-of-band escape...
					switch (_CurrentFrameEndParseState)
					{
						// ZDLE is treated as an escape only inside the terminator and CRC bytes.
						// In the NoFrameEnd state a ZDLE is taken as the possible start of a
						// terminator instead.
						case FrameEndParseState.FrameEndType:
						case FrameEndParseState.CRC1:
						case FrameEndParseState.CRC2:
						case FrameEndParseState.CRC3:
							_FrameEndWorkingEscapedByte = true;
							return false;
						default:
							_FrameEndWorkingEscapedByte = false;
							break;
					} // end switch (_CurrentFrameEndParseState)
				}
				else
				{
					// No joy this time either...
					_FrameEndWorkingEscapedByte = false;
				}

			} // end if (_FrameEndWorkingEscapedByte == true)


			// Now, we can get down to the real business...
			switch (_CurrentFrameEndParseState)
			{
				case FrameEndParseState.NoFrameEnd:
					if (received_byte == (byte)Constants.ZDLE)
					{
						// Every ZDLE seen while idle starts a fresh candidate block and drops the
						// previous candidate. For this reason the payload span ends at the last
						// ZDLE before a valid terminator type.
						_CurrentFrameEndParseState = FrameEndParseState.ZDLE;

						// We can save a little effort by setting this block's
						// start index at the ZDLE...
						_FrameEndStartIndex = _BufferIndex;

						// We've found a possible end-of-frame.  Construct a new
						// DataBlock that we'll use to track this frame's progress
						// until we can dispatch it to the registered delegates for
						// a Data Block Received event...
						_CurrentDataBlock = new DataBlock();

						// Setup its Data field...
						_CurrentDataBlock.Data = new byte[_FrameEndStartIndex -  
															_DataBlockStartIndex];

					}
					else
					{
						_CurrentFrameEndParseState = FrameEndParseState.NoFrameEnd;
					}
					break;

				case FrameEndParseState.ZDLE:
					// Any byte after ZDLE other than the four terminator types returns to idle, so
					// escaped payload bytes do not end a block.
					switch ((FrameEndType)received_byte)
					{
						case FrameEndType.ZCRCE:
						case FrameEndType.ZCRCG:
						case FrameEndType.ZCRCQ:
						case FrameEndType.ZCRCW:
							// Save the detail...
							_CurrentDataBlock.Type = received_byte;
							// The terminator type is also the last byte covered by the data CRC.
							_CurrentFrameTypeEnd = (FrameEndType)received_byte;
							_CurrentFrameEndParseState = FrameEndParseState.FrameEndType;
							break;
						default:
							// We'll keep looking, maybe this is a start-of-frame escape...
							_CurrentFrameEndParseState = FrameEndParseState.NoFrameEnd;
							break;
					}
					break;

				case FrameEndParseState.FrameEndType:
					// Save the CRC byte...
					_CurrentDataBlock.CRC1 = received_byte;
					_CurrentFrameEndParseState = FrameEndParseState.CRC1;
					break;

				case FrameEndParseState.CRC1:
					// Save the CRC byte...
					_CurrentDataBlock.CRC2 = received_byte;	

					// Is this a 32-bit or a 16-bit CRC?
					if (_MostRecentHeaderFlavor != Constants.ZBIN32)
					{
						// 16-bit CRC...
						// Let's grab the data bytes, DLE'ing if needed as we do...
						data_count = 0;
						kill_next = false;
						// The payload is taken from _DataBlockStartIndex, which a reset sets to 0,
						// up to the terminator's ZDLE. Each ZDLE inside is dropped and the byte
						// after it is XORed with 0x40.
						for (int i = _DataBlockStartIndex; i < _FrameEndStartIndex; i++)
						{
							if (_AccumulationBuffer[i] == (byte)Constants.ZDLE)
							{
								kill_next = true;
								continue;
							}
							else if (kill_next == true)
							{
								_CurrentDataBlock.Data[data_count++] = 
									(byte)(_AccumulationBuffer[i] ^ (byte)0x40);
								kill_next = false;
							}
							else
							{
								_CurrentDataBlock.Data[data_count++] = _AccumulationBuffer[i];
							}
						}

						// Trim down our array to the exact amount needed...
						byte [] new_data = new byte[data_count];
						// Copying only data_count bytes leaves out the slack that the escape bytes
						// reserved.
						System.Array.Copy(_CurrentDataBlock.Data, 0, new_data, 0, data_count);
						_CurrentDataBlock.Data = new_data;

						// Now, we can test the frame footer that we've accumulated...
						ushort crc_calc = 0;

						// Calculate CRC on data block first...
						foreach (byte item in _CurrentDataBlock.Data)
						{
							// Check the data block's CRC...
							crc_calc = CRC.CalcCRC(item, crc_calc);
						}

						// And finally, the data block type...
						crc_calc = CRC.CalcCRC(_CurrentDataBlock.Type, crc_calc);

						// We add in two pad bytes for the purpose of the CRC
						crc_calc = CRC.CalcCRC(0, crc_calc);
						crc_calc = CRC.CalcCRC(0, crc_calc);

						byte crc_high = (byte)((crc_calc & 0xFF00) >> 8);
						byte crc_low = (byte)(crc_calc & 0x00FF);

						// Compare what we've got with what we read and report a
						// CRC error if it does not match up...
						if ((crc_high != _CurrentDataBlock.CRC1) ||
							(crc_low != _CurrentDataBlock.CRC2))
						{
							if (DataBlockCRCError != null)
							{
								DataBlockCRCError(_CurrentDataBlock);
							}
						}
						else
						{
							if (DataBlockReceived != null)
							{
								DataBlockReceived(_CurrentDataBlock);
							}
						}

						// Clear out the buffer...
						RaiseAccumulationBufferReset(_DataBlockStartIndex);
						ResetAccumulationBuffer();

						// Signal our calling application to take a look...
						return true; 
					}
					else
					{
						// Update the finite state machine...
						_CurrentFrameEndParseState = FrameEndParseState.CRC2;
					}
					break;
				
				case FrameEndParseState.CRC2:
					// Save the CRC byte...
					_CurrentDataBlock.CRC3 = received_byte;	
					_CurrentFrameEndParseState = FrameEndParseState.CRC3;
					break;

				// In the 32-bit path the four CRC bytes are stored on the block for handlers to
				// inspect. DataBlockReceived is raised whatever their value.
				case FrameEndParseState.CRC3:
					// Save the CRC byte...
					_CurrentDataBlock.CRC4 = received_byte;	

					// 32-bit CRC...
					// Let's grab the data bytes, DLE'ing if needed as we do...
					data_count = 0;
					kill_next = false;
					for (int i = _DataBlockStartIndex; i < _FrameEndStartIndex; i++)
					{
						if (_AccumulationBuffer[i] == (byte)Constants.ZDLE)
						{
							kill_next = true;
							continue;
						}
						else if (kill_next == true)
						{
							_CurrentDataBlock.Data[data_count++] = 
								(byte)(_AccumulationBuffer[i] ^ (byte)0x40);
							kill_next = false;
						}
						else
						{
							_CurrentDataBlock.Data[data_count++] = _AccumulationBuffer[i];
						}
					}

					// Trim down our array to the exact amount needed...
					byte [] new_data32 = new byte[data_count];
					System.Array.Copy(_CurrentDataBlock.Data, 0, new_data32, 0, data_count);
					_CurrentDataBlock.Data = new_data32;

					// No point in doing the calc here, since we don't check the data...
					if (DataBlockReceived != null)
					{
						DataBlockReceived(_CurrentDataBlock);
					}

					// Clear out the buffer...
					RaiseAccumulationBufferReset(_DataBlockStartIndex);
					ResetAccumulationBuffer();

					// Signal our calling application to take a look...
					return true;
			} // end switch (_CurrentFrameEndParseState)

			// If this routine gets this far, then it hasn't yet found a packet...
			return false;
		}

		#endregion

		#endregion


		#region Public Properties

		/// <summary>
		/// Returns or sets the current control state of the parser.  Available selections
		/// are described in the <see cref="ParserControl"/>.
		/// </summary>
		public ParserControl RunState
		{
			// RunState is stored only. The parsing shown here does not read it.
			get { return _RunState; }
			set { SetRunState(value); }
		} 
		#endregion


		#region Constructor

		/// <summary>
		/// The initializing constructor for this class.  Clears internal state and enters
		/// the manual run state.
		/// </summary>
		public ZModemParser()
		{
			// Clear and initialize all (or at least most) parser fields...
			ResetAccumulationBuffer();

			// Our initial run state is manual...
			_RunState = ParserControl.Manual;

		} 
		#endregion


		#region Public Parser-Specific Methods

		#region AddByte
		/// <summary>
		/// This method enables new bytes to be added to the "accumulation buffer" of the parser.
		/// It might be that this method is called from a continuous loop that reads data from
		/// a serial port, or it could be a loop that processes the data from a data file and
		/// passes in bytes as it parses it.
		/// </summary>
		/// <param name="received_byte">
		/// A byte of information.
		/// </param>
		public void AddByte(byte received_byte)
		{
			// Remember the byte...
			_AccumulationBuffer[_BufferIndex] = received_byte;

			// Check for header and footer recognition independently...
			if ((DriveHeaderParser(received_byte) == false) &&
				(DriveFrameEndParser(received_byte) == false))
			{
				// Increment only if we didn't find a valid packet (it resets the pointer in
				// that case...).  Also, if we've reached the end of the buffer, clear it and
				// ignore the byte...
				if (_BufferIndex >= (ACCUMULATION_BUFFER_SIZE -1))			// Account for 0-based counting up
				{
					// Clear it out...
					RaiseAccumulationBufferReset(_BufferIndex);
					ResetAccumulationBuffer();
				}
				else
				{
					// Move on to the next slot...
					_BufferIndex++;
				}
			}

		}
		#endregion


		#endregion


		#region Static Helper Methods

		// Used by the headers to convert bytes to two-character ASCII hex arrays
		private static byte[] ByteToASCII(byte value)
		{
			// "x2" always gives two lowercase digits. For example, 10 becomes "0a", which is what
			// the parser's lowercase-only nibble decoder accepts.
			return Encoding.ASCII.GetBytes(value.ToString("x2"));
		}


		#region GetGenericHexFrameHeader

		/// <summary>
		/// Gets a generic ZHEX frame header that is framed with a leading four-byte
		/// ZPAD-ZPAD-ZDLE-ZHEX set and a trailing 3-byte CR-LF-XON sequence.  Only the
		/// type and P0-P3 fields are covered by CRC.
		/// </summary>
		/// <param name="type">The type of the frame.</param>
		/// <param name="p0">The first of the P0-P3 flavor-specific bytes.</param>
		/// <param name="p1">The second of the P0-P3 flavor-specific bytes.</param>
		/// <param name="p2">The third of the P0-P3 flavor-specific bytes.</param>
		/// <param name="p3">The last of the P0-P3 flavor-specific bytes.</param>
		/// <returns>An array of bytes - the exact frame header requested</returns>
		public static byte[] GetGenericHexFrameHeader(FrameType type, byte p0, byte p1, byte p2, byte p3)
		{
			// The layout is 4 preamble bytes, 10 digits for Type and P0..P3, 4 CRC digits, and CR
			// LF XON, which totals 21 bytes.
			byte[] ret_val = new byte[21];
			ret_val[0] = (byte)Constants.ZPAD;
			ret_val[1] = (byte)Constants.ZPAD;
			ret_val[2] = (byte)Constants.ZDLE;
			ret_val[3] = (byte)Constants.ZHEX;

			// Convert the type and P-field bytes into HEX strings and plug them in...
			byte [] encode_buffer = ByteToASCII((byte)type);
			ret_val[4] = encode_buffer[0];
			ret_val[5] = encode_buffer[1];

			byte [] temp_buffer = ByteToASCII(p0);
			byte [] temp_buffer2 = ByteToASCII(p1);
			byte [] temp_buffer3 = ByteToASCII(p2);
			byte [] temp_buffer4 = ByteToASCII(p3);

			ret_val[6] = temp_buffer[0];
			ret_val[7] = temp_buffer[1];
			ret_val[8] = temp_buffer2[0];
			ret_val[9] = temp_buffer2[1];
			ret_val[10] = temp_buffer3[0];
			ret_val[11] = temp_buffer3[1];
			ret_val[12] = temp_buffer4[0];
			ret_val[13] = temp_buffer4[1];

			// Calculate CRC on data and P-field bytes...
			ushort crc_calc = 0;
			crc_calc = CRC.CalcCRC((byte)type, crc_calc);
			crc_calc = CRC.CalcCRC(p0, crc_calc);
			crc_calc = CRC.CalcCRC(p1, crc_calc);
			crc_calc = CRC.CalcCRC(p2, crc_calc);
			crc_calc = CRC.CalcCRC(p3, crc_calc);

			// We add in two pad bytes for the purpose of the CRC
			crc_calc = CRC.CalcCRC(0, crc_calc);
			crc_calc = CRC.CalcCRC(0, crc_calc);

			// CRC is in two bytes...
			byte crc_high = (byte)(crc_calc >> 8);
			byte crc_low = (byte)(crc_calc & 0xFF);

			// Convert the CRC bytes and plug them in...
			byte [] crc_buffer = ByteToASCII(crc_high);
			byte [] crc_buffer2 = ByteToASCII(crc_low);
			ret_val[14] = crc_buffer[0];
			ret_val[15] = crc_buffer[1];
			ret_val[16] = crc_buffer2[0];
			ret_val[17] = crc_buffer2[1];

			// And finally the CR-LF-XON sequence...
			ret_val[18] = 0x0D;
			ret_val[19] = 0x0A;
			ret_val[20] = 0x11;
			return ret_val;
		} 

		#endregion


		#region GetZChallengeHexFrameHeader

		/// <summary>
		/// Gets a ZCHALLENGE frame header type with CRC set per the inbound data.  This response is interpreted to satisfy the challenge
		/// from the TXS Defibrillator.
		/// </summary>
		public static byte[] GetZChallengeHexFrameHeader(byte p0, byte p1, byte p2, byte p3)
		{
			// Defer to the generic that does the real work...
			return GetGenericHexFrameHeader(FrameType.ZCHALLENGE, p0, p1, p2, p3);
		} 
		#endregion


		#region GetZRInitHexFrameHeader

		/// <summary>
		/// Gets a ZRINIT frame header type with CRC set per the inbound data.
		/// </summary>
		public static byte[] GetZRInitHexFrameHeader(byte p0, byte p1, byte p2, byte p3)
		{
			// Defer to the generic that does the real work...
			return GetGenericHexFrameHeader(FrameType.ZRINIT, p0, p1, p2, p3);
		} 
		#endregion


		#region GetZSkipHexFrameHeader

		/// <summary>
		/// Gets a ZSKIP frame header type with CRC set per the inbound data.
		/// </summary>
		public static byte[] GetZSkipHexFrameHeader(byte p0, byte p1, byte p2, byte p3)
		{
			// Defer to the generic that does the real work...
			return GetGenericHexFrameHeader(FrameType.ZSKIP, p0, p1, p2, p3);
		} 
		#endregion


		#region GetZRPosHexFrameHeader

		/// <summary>
		/// Gets a ZRPOS frame header type with the P-field set per the cumulative receipt total as an unsigned integer.
		/// This informs the TXS defibrillator where we are in the Waveform file transfer.
		/// </summary>
		public static byte[] GetZRPosHexFrameHeader(uint file_pos)
		{
			// Interpret the received data into the hex frame bytes...
			byte p0 = (byte)(file_pos & 0xFF);
			byte p1 = (byte)((file_pos >> 8) & 0xFF);
			byte p2 = (byte)((file_pos >> 16) & 0xFF);
			byte p3 = (byte)((file_pos >> 24) & 0xFF);

			// Defer to the generic that does the real work...
			return GetGenericHexFrameHeader(FrameType.ZRPOS, p0, p1, p2, p3);
		} 
		#endregion


		#region GetZACKHexFrameHeader

		/// <summary>
		/// Gets a ZACK frame header type with the P-field set per the input file position as an unsigned integer.
		/// </summary>
		public static byte[] GetZACKHexFrameHeader(uint file_pos)
		{
			// Interpret the received data into the hex frame bytes...
			byte p0 = (byte)(file_pos & 0xFF);
			byte p1 = (byte)((file_pos >> 8) & 0xFF);
			byte p2 = (byte)((file_pos >> 16) & 0xFF);
			byte p3 = (byte)((file_pos >> 24) & 0xFF);

			// Defer to the generic that does the real work...
			return GetGenericHexFrameHeader(FrameType.ZACK, p0, p1, p2, p3);
		} 
		#endregion


		#region GetZNAKHexFrameHeader

		/// <summary>
		/// Gets a ZNAK frame header type with zero for the P-field.
		/// </summary>
		public static byte[] GetZNAKHexFrameHeader()
		{
			// Defer to the generic that does the real work...
			return GetGenericHexFrameHeader(FrameType.ZNAK, 0x00, 0x00, 0x00, 0x00);
		} 
		#endregion


		#region GetZFinHexFrameHeader

		/// <summary>
		/// Gets a ZFIN frame header type with CRC set per the inbound data.
		/// <p>
		/// This message must be acknowledged and then the transfer is complete.
		/// </p>
		/// </summary>
		public static byte[] GetZFinHexFrameHeader(byte p0, byte p1, byte p2, byte p3)
		{
			// Defer to the generic that does the real work...
			return GetGenericHexFrameHeader(FrameType.ZFIN, p0, p1, p2, p3);
		} 
		#endregion


		#region GetZFErrorHexFrameHeader

		/// <summary>
		/// Gets a ZFERR frame header type with zero for the P-field.
		/// </summary>
		/// <returns>A frame header of type ZFERR</returns>
		public static byte[] GetZFErrorHexFrameHeader()
		{
			// Defer to the generic that does the real work...
			return GetGenericHexFrameHeader(FrameType.ZFERR, 0x00, 0x00, 0x00, 0x00);
		} 
		#endregion


		#region GetZCanHeader

		/// <summary>
		/// Gets a ZCAN sequence (eight ZDLE bytes followed by eight backspaces).  This signals
		/// the defibrillator to end any data transfer.
		/// </summary>
		/// <returns>The 16-byte cancel sequence</returns>
		public static byte[] GetZCanHeader()
		{
			// We always want to return exactly 16 bytes...
			byte [] ret_val = new byte[16];

			// We always send 0x18 8 times...
			for (int i = 0; i < 8; i++)
			{
				ret_val[i] = 0x18;
			}

			for (int j = 8; j < 16; j++)
			{
				ret_val[j] = 0x08;
			}

			return ret_val;
		} 
		#endregion

		#endregion Static Helper Methods


	} // end class ZModemParser

} // end namespace SolveRel.Communications.RALBERENModem
