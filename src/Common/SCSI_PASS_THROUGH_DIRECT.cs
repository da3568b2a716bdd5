/*
 * Describes the memory layout of a Windows SCSI pass-through direct request: a command header, a
 * pointer to the caller's data buffer, and a trailing sense buffer in the packed wrapper.
 */
using System;
using System.Runtime.InteropServices;

namespace Common
{
	public struct SCSI_PASS_THROUGH_DIRECT
	{
		public ushort Length;
		public byte ScsiStatus;
		public byte PathId;
		public byte TargetId;
		public byte Lun;
		public byte CdbLength;
		public byte SenseInfoLength;
		public byte DataIn;
		public uint DataTransferLength;
		public uint TimeOutValue;
		public IntPtr DataBuffer;
		public uint SenseInfoOffset;
		/// <summary>
		/// The command block always marshals as a fixed 16 bytes, whatever CdbLength says.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)] public byte[] Cdb;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct SCSI_PASS_THROUGH_DIRECT_WITH_BUFFER
	{
		public SCSI_PASS_THROUGH_DIRECT sptd;
		public uint Filler;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)] public byte[] ucSenseBuf;
	}
}
