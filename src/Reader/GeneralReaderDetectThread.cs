/*
 * Enumerates drive letters of one type on a worker thread, runs DiskInfo.Get on each, and
 * publishes the results to a UI list and to two caller-owned lists. The constructor supplies the
 * form and either a ComboBox or a ContextMenuStrip. Excute does the work and marshals every
 * control change to the UI thread with Invoke. The two lists are cleared and refilled in step, so
 * index n of one matches index n of the other. Cancellation stops enumeration early and keeps the
 * entries found so far.
 */
using Secure_SD_Key;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Reader
{
    public class GeneralReaderDetectThread
    {
        private Form1 _MainForm;
        private ContextMenuStrip _ContextMenuStrip;
        private ComboBox _ComboBox;
        /// <summary>
        /// These are the caller's list objects, not copies; Excute clears and fills them in place
        /// from the worker thread.
        /// </summary>
        private List<string> _EnumedDrives;
        private List<DiskInfo> _DiskInfoList;
        /// <summary>
        /// Only DRIVE_REMOVABLE and DRIVE_FIXED values make Excute list any drive.
        /// </summary>
        private uint _DriveType;
        private CancellationToken _TaskStop;
        public GeneralReaderDetectThread(Form1 form, ComboBox comboBox, ref List<string> EnumedDrives,
                                    ref List<DiskInfo> DriveInfos, uint DriveType, CancellationToken TaskStop)
        {
            _MainForm = form;
            _ComboBox = comboBox;
            _EnumedDrives = EnumedDrives;
            _DiskInfoList = DriveInfos;
            _DriveType = DriveType;
            _TaskStop = TaskStop;
        }

        /// <summary>
        /// Each instance sets only one of _ComboBox and _ContextMenuStrip, and the Invoke blocks
        /// test for null to skip the other.
        /// </summary>
        public GeneralReaderDetectThread(Form1 form, ContextMenuStrip contextMenuStrip, ref List<string> EnumedDrives,
                                    ref List<DiskInfo> DriveInfos, uint DriveType, CancellationToken TaskStop)
        {
            _MainForm = form;
            _ContextMenuStrip = contextMenuStrip;
            _EnumedDrives = EnumedDrives;
            _DiskInfoList = DriveInfos;
            _DriveType = DriveType;
            _TaskStop = TaskStop;
        }

        public void Excute()
        {
            try
            {
                int Count;
                StringBuilder   DriveName = new StringBuilder("A:");
                // Bit i of the mask stands for letter 'A'+i, so a mask of 12 (bits 2 and 3) yields
                // C: and D:. The single StringBuilder is reused, with its first character
                // overwritten for each letter.
                uint DrivesBits = SDK.WindowsAPI.GetLogicalDrives();
                _EnumedDrives.Clear();
                _DiskInfoList.Clear();


                Count = 0;
                for (int i = 0; i < 32; i++)
                {
                    if ((DrivesBits & (1 << i)) != 0)
                    {
                        DriveName[0] = (char)('A' + i);
                        if ((SDK.WindowsAPI.GetDriveType(DriveName.ToString()) == ConstDefine.DRIVE_REMOVABLE && _DriveType == ConstDefine.DRIVE_REMOVABLE) ||
                            (SDK.WindowsAPI.GetDriveType(DriveName.ToString()) == ConstDefine.DRIVE_FIXED && _DriveType == ConstDefine.DRIVE_FIXED))
                        {
                            DiskInfo diskInfo = new DiskInfo(DriveName.ToString());
                            try
                            {
                                diskInfo.Get();
                                if (diskInfo.IsAvailable())
                                {
                                    // Invoke waits for the UI thread, so the captured DriveName
                                    // and Count still hold this iteration's values when the
                                    // delegate runs.
                                    _MainForm.Invoke((MethodInvoker)delegate
                                    {
                                        if (_ComboBox != null)
                                        {
                                            _ComboBox.Items.Add(diskInfo.ToDriveCaption());
                                        }

                                        if (_ContextMenuStrip != null)
                                        {
                                            _ContextMenuStrip.Items.Add(diskInfo.ToDriveCaption());
                                            // Count serves as the item index, so it points at the
                                            // newly added item only if the strip was empty when
                                            // Excute began.
                                            _ContextMenuStrip.Items[Count].Name = Count.ToString();
                                            _ContextMenuStrip.Items[Count].AutoSize = false;
                                            _ContextMenuStrip.Items[Count].Size = new Size(233, 30);
                                            Count++;
                                        }
                                    });
                                    _EnumedDrives.Add(DriveName.ToString());
                                    _DiskInfoList.Add(diskInfo);


                                }
                            }
                            catch (Exception)
                            {
                                // A drive whose Get throws is still listed with an Unknow Volume
                                // caption. Its partly filled DiskInfo is still added so both lists
                                // stay parallel.
                                _MainForm.Invoke((MethodInvoker)delegate
                                {
                                    if (_ComboBox != null)
                                    {
                                        _ComboBox.Items.Add(DriveName.ToString() + " [Unknow Volume]");
                                    }

                                    if (_ContextMenuStrip != null)
                                    {
                                        _ContextMenuStrip.Items.Add(DriveName.ToString() + " [Unknow Volume]");
                                        _ContextMenuStrip.Items[Count].Name = Count.ToString();
                                        Count++;
                                    }
                                });
                                _EnumedDrives.Add(DriveName.ToString());
                                _DiskInfoList.Add(diskInfo);
                            }
                        }

                        // Cancellation is checked after each present drive letter, so a stop
                        // request takes effect between drives, not during a Get.
                        if (_TaskStop.IsCancellationRequested)
                            _TaskStop.ThrowIfCancellationRequested();
                    }
                }
            }
            catch (OperationCanceledException)
            {
                //Thread Cancel
            }
            catch (Exception)
            {
                // Any other failure, including one from Invoke, propagates to whoever runs Excute.
                throw;
            }
        }
    }
}
