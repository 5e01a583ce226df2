////////////////////////////////////////////////////////////////////////////////////////////////////
namespace Flash_Download
{
	using System;

	////////////////////////////////////////////////////////////////////////////////////////////////////
	public class Flash_Download_Class
    {
		#region private attributes
		/// <summary>
		/// The serial wrapper is used by every open, close and download method. It stays null until
		/// SetSerialClassRef is called. Before that, OpenPort and ClosePort catch the resulting
		/// error and report a status text, while the download methods throw.
		/// </summary>
		private Serial_IF.Serial_Class RS232 = null;
		/// <summary>
		/// This is the firmware name that Download_Velaro_Modul passes to SetVersionText. It has no
		/// other use in this class.
		/// </summary>
		private string ModulFwName;

		/// <summary>
		/// This is the number of file bytes per block in Download_CALROREX. With the two checksum
		/// bytes appended, each transmitted block is 2050 characters. The size is even, so the
		/// 16-bit word pairing by buffer index never splits a word across two blocks.
		/// </summary>
		private const Int32 iSizeOfBuf_CALROREX = 2048;
		/// <summary>
		/// This is the number of bytes per block in Download_DSeries_IfBoard. Each block goes out
		/// as 1032 characters with its two checksum bytes. Its byte-wise sum does not depend on
		/// pairing.
		/// </summary>
		private const Int32 iSizeOfBuf_DSeries_IfBoard = 1030;
        /// <summary>
        /// This is the number of data bytes per block in Download_R8C. One checksum byte is added,
        /// so 23 characters go out per block.
        /// </summary>
        private const Int32 iTxStringBufferSize_LSM = 22;

        // Device Generation (Enumeration)
        // ###############################
        private enum DeviceGenerationType : short
		{
			/// <summary>
			/// These are the codes the device reports as its generation. The CALROREX file header maps
			/// the letters A, B and C onto 'Q', 'R' and 'S' by OR-ing with 'P'.
			/// </summary>
			CALROREX_A_IFBoard				= (byte)'Q',
			CALROREX_B_IFBoard				= (byte)'R',
			CALROREX_C_IFBoard				= (byte)'S',
			LSM_C						= 19,

			/// <summary>
			/// DoMatchTest casts reply characters straight into this type. A generation code
			/// outside these members is therefore held as a plain number and formatted as that
			/// number in the version text.
			/// </summary>
			LSM2						= (byte)'!',
		    LSM3				        = (byte)'#',
			EDS_C_IFBoard               = (byte)'c'
		}
		/// <summary>
		/// These fields are filled by DoMatchTest from characters 0 to 2 of the first R8C
		/// acknowledgement and compared there with the Actual fields.
		/// </summary>
		private DeviceGenerationType ReqDeviceGeneration;
		private byte ReqSysParVersion;
		private byte ReqSWVersion;
		/// <summary>
		/// The Actual fields come from characters 10 to 12 of the same reply. A value of 255 in any
		/// of them makes DoMatchTest accept any requested value.
		/// </summary>
		private DeviceGenerationType ActualDeviceGeneration;
		private byte ActualSysParVersion;
		/// <summary>
		/// ActualSWVersion is passed to AskUserForceDownload as the installed version when the
		/// requested one is lower.
		/// </summary>
		private byte ActualSWVersion,ActualFW_Dwnl_Version;

        /// <summary>
        /// This exposes the R8C block length, for example for sizing progress against a file: a
        /// 2200-byte image splits into 100 blocks of 22 bytes.
        /// </summary>
        public int TxStringBufferSize_LSM
        {
            get
            {
                return iTxStringBufferSize_LSM;
            }
        }
		#endregion
		#region Init Methods and Constructor
		/// <summary>
		/// Must be called before Download_Velaro_Modul, which shows this name as its version text.
		/// </summary>
		public void SetModulFWName(string value)
		{
			ModulFwName = value;
		}

		// ------------------------------------------------------------
		// Function:	Flash_Download_Class
		// Description:	class constructor
		// ------------------------------------------------------------
		public Flash_Download_Class()
		{
		}

		// ------------------------------------------------------------
		// Function:	SetSerialClassRef
		// Description:	The serial class ref must be set before
		//				The recommended way is to set the reference
		//					in the way when the serial object is instanced
		//				The object cannot have any modifiers (const, readonly) 
		//					due to limitations in c# 
		// ------------------------------------------------------------
		public void SetSerialClassRef(ref Serial_IF.Serial_Class serial)
		{
            // Every download and port method dereferences RS232, so this must be called first or
            // those calls throw.
            this.RS232 = serial;
		}

		// ------------------------------------------------------------
		// Function:	OpenPort
		// Description:	Open a serial port. This is meant for local serial port use
		// ------------------------------------------------------------
		public Boolean OpenPort(Int32 iPort, Int32 iSpeed, int bits, Serial_IF.Serial_Class.Parity parity)
		{
			// Stop bits are fixed at one. Any exception from Open, including a missing serial
			// reference, becomes a false return plus the "Error_Opening_COM" status text.
			try
			{
				this.RS232.Open(iPort, iSpeed, bits, parity, Serial_IF.Serial_Class.Stop.One);
				return true;
			}
			catch
			{
				this.SetStatusText("Error_Opening_COM");
				return false;
			}
		}
		// ------------------------------------------------------------
		// Function:	OpenPort
		// Description:	Open a serial port. This is meant for local serial port use
		// ------------------------------------------------------------
		public Boolean OpenPort(Int32 iPort, Int32 iSpeed)
		{
			try
			{
				// Shorthand for the overload above with 8 data bits and no parity.
				this.RS232.Open(iPort, iSpeed, 8, Serial_IF.Serial_Class.Parity.None, Serial_IF.Serial_Class.Stop.One);
				return true;
			}
			catch
			{
				this.SetStatusText("Error_Opening_COM");
				return false;
			}
		}
		// ------------------------------------------------------------
		// Function:	OpenPort
		// Description:	Open a serial port. This is meant for remote serial port use
		// ------------------------------------------------------------
		public Boolean OpenPort(string IPAdr, Int32 iPort, Int32 iSpeed, int bits, Serial_IF.Serial_Class.Parity parity)
		{
			try
			{
				// Remote variant: the same Open call with a host address added. Failures report
				// the "(IPAdr)" status text, which tells them apart from local port failures.
				this.RS232.Open(IPAdr, iPort, iSpeed, bits, parity, Serial_IF.Serial_Class.Stop.One);
				return true;
			}
			catch
			{
				this.SetStatusText("Error_Opening_COM (IPAdr)");
				return false;
			}
		}

		// ------------------------------------------------------------
		// Function:	OpenPort
		// Description:	Open a serial port. This is meant for remote serial port use
		// ------------------------------------------------------------
		public Boolean OpenPort(string IPAdr, Int32 iPort, Int32 iSpeed)
		{
			try
			{
				// Remote shorthand with 8 data bits, no parity and one stop bit.
				this.RS232.Open(IPAdr, iPort, iSpeed, 8, Serial_IF.Serial_Class.Parity.None, Serial_IF.Serial_Class.Stop.One);
				return true;
			}
			catch
			{
				this.SetStatusText("Error_Opening_COM (IPAdr)");
				return false;
			}
		}

		// ------------------------------------------------------------
		// Function:	ClosePort
		// Description:	Close the serial port
		// ------------------------------------------------------------
		public void ClosePort()
		{
			try
			{
				// Errors while closing are reported through the status text and not rethrown.
				this.RS232.Close();
			}
			catch
			{
				this.SetStatusText("Error_Closing_COM");
			}
		}
		#endregion

		#region Init virtual methods
		// ------------------------------------------------------------
		// Function:	ProgressBarStep
		// Description:	
		//	This virtual function is called from the download algo
		//	typically in order to increment a counter 
		// ------------------------------------------------------------
		public virtual void ProgressBarStep()
		{
		}
		/// <summary>
		/// Download_R8C calls this right after sending each block while firstProgramming is set.
		/// The base does nothing.
		/// </summary>
		public virtual void DoUpdate()
		{
		}

        public virtual void UpdateProgressBar()
        {
        }

		// ------------------------------------------------------------
		// Function:	SetProgressBar
		// Description:	
		//	This virtual function is called from the download algo
		//	typically in order to set the value of a progress bar
		// ------------------------------------------------------------
		public virtual void SetProgressBar(Int32 iPos)
		{
		}

		// ------------------------------------------------------------
		// Function:	SetStatusText
		// Description:	
		//	This virtual function is called from the download algo
		//	typically in order to set a text in the GUI as a status info
		// ------------------------------------------------------------
		public virtual void SetStatusText(string sText)
		{
		}

		// ------------------------------------------------------------
		// Function:	SetVersionText
		// Description:	
		//	This virtual function is called from the download algo
		//	typically in order to set a text in the GUI as a version info
		// ------------------------------------------------------------
		public virtual void SetVersionText(string sText)
		{
		}

		// ------------------------------------------------------------
		// Function:	SetProgressMax
		// Description:	
		//	This virtual function is called from the download algo
		//	typically in order to set the size on a progress bar
		// ------------------------------------------------------------
		public virtual void SetProgressMax(Int32 iMax)
		{
		}

		// ------------------------------------------------------------
		// Function:	SetOverallProgress
		// Description:	
		//	This virtual function is called from the download algo
		//	typically in order to set the consumed time in %
		// ------------------------------------------------------------
		public virtual void SetOverallProgress(Int32 iStepNumb)
		{
		}

		// ------------------------------------------------------------
		// Function:	SetProgressToMax
		// Description:	
		//	This virtual function is called from the download algo
		//	typically in order to set the progress bar to max
		// ------------------------------------------------------------
		public virtual void SetProgressToMax()
		{
		}

		// ------------------------------------------------------------
		// Function:	SetDebugInfo
		// Description:	
		//	This virtual function is called from the download algo
		//	typically in order to set a debug reference
		// ------------------------------------------------------------
		public virtual void SetDebugInfo(string sText)
		{
		}

		// ------------------------------------------------------------
		// Function:	DoEvents
		// Description:	
		//	This virtual function is called from the download algo
		//	in order to refresh the GUI from the calling application
		// ------------------------------------------------------------
		public virtual void DoEvents()
		{
		}

		// ------------------------------------------------------------
		// Function:	AskUserForceDownload
		// Description:	
		//	This virtual function is called from the download algo
		//	in order let user choose between aborting download
		//	continue downloading
		// ------------------------------------------------------------
		public virtual bool AskUserForceDownload(Int32  iVersOld, Int32 iVersNew)
		{
			//This should be overridden!
			return false;
		}
		#endregion

		#region Public methods
        // ------------------------------------------------------------
        // Function:	Download_CALROREX
        // Description:	The download function for CALROREX BSL (sometimes referred to
        //	as D-Series)
        // ------------------------------------------------------------
        public void Download_CALROREX(byte[] buffer)
        {
            // sTemp holds the latest device reply and is declared outside the try so the polling
            // loop and the reply parser share it. The method has three phases. First a 'd'
            // handshake. Then the buffer is sent in 2048-byte blocks, each acknowledged before the
            // next is collected. Finally an 'x' reply ends the run by throwing. The calling thread
            // is blocked throughout, sleeping between polls, so the GUI only refreshes through the
            // DoEvents hook.
            string sTemp = "";
            try
            {
                // flag is raised by the 'd' (erase finished) reply and is reset when the file
                // header is checked. While it is set, 't' replies no longer step the progress bar,
                // and it carries across blocks.
                Boolean flag = false;
                Int32 index = 0;
                // eraseFlashingDone is set by an 'e' reply and cleared at the start of each block.
                // While it is set, digits are read as four-digit error codes and most status
                // letters are ignored.
                Boolean eraseFlashingDone = false;
                // downloadDoneOk ends the wait for the current block. It is set by the header
                // check on the first block, and afterwards by a 'd' or 'b' reply when no 'e' has
                // been seen in that block.
                Boolean downloadDoneOk = false;
                Boolean checkSumOk = false;
                // flashErased selects the per-block timeout: 3000 polls until a 'd' reply has
                // reported the erase, 400 polls afterwards.
                Boolean flashErased = false;
                // firstDownload marks the first block. Its first non-empty reply triggers the file
                // header check instead of the normal per-letter parsing.
                Boolean firstDownload = true;
                // deviceType, sysParamVersion and swVersion are armed by the 'g', 'p' and 'v'
                // replies. Each makes the next five characters be read as that field.
                Boolean deviceType = false;
                Boolean sysParamVersion = false;
                Boolean swVersion = false;
                // matched_* collect the values the device reports as decimal digits. count_* count
                // the characters taken for each field, and a field closes at five.
                Int32 matched_Dev = 0;
                Int32 matched_Sw = 0;
                Int32 matched_SysPar = 0;
                Int32 count_Dev = 0;
                Int32 count_Sw = 0;
                Int32 count_SysPar = 0;
                // file_* are decoded from the header at the start of the file. They are compared
                // with the matched_* values when the device sends 'q'.
                Int32 file_Dev = 0;
                Int32 file_Sw = 0;
                Int32 file_SysPar = 0;

                // c_low holds the byte at an even buffer index until its odd partner arrives, so
                // the sum runs over 16-bit little-endian words. The bytes 0x34 then 0x12 add
                // 0x1234.
                char c_low = (char)0;
                // checkSum is a uint, so it can grow beyond 16 bits over a 2048-byte block: 1024
                // words of at most 0xFFFF fit easily. Only its low 16 bits are sent.
                uint checkSum = 0;

                // strSendBuffer collects the current block, with each byte cast to one char (0 to
                // 255), and it is sent with a single SendString call.
                string strSendBuffer = "";
                string strDeviceName = "";
                // passTimeout counts 10 ms polls, not milliseconds. The 100 set for the handshake
                // gives about one second, plus whatever time each buffer read takes.
                int passTimeout = 1;

                // Overall progress moves through fixed percentages: 15 before the handshake, 20
                // after it, 30 after the header check, 40 on 'f', 60 on 'd', and 100 on 'c' or
                // 'x'.
                this.SetOverallProgress(15);
                // Clearing between two 100 ms pauses drops any bytes still arriving before the
                // handshake character is sent.
                System.Threading.Thread.Sleep(100); // wait 100 ms
                RS232.ClearBuffer();
                System.Threading.Thread.Sleep(100); // wait 100 ms

                // Handshake: 'd' is sent, and the first character of the first non-empty reply
                // must be 'd'. Any other first character aborts with FD_Err_100. If no reply
                // arrives within 100 polls, the run aborts with FD_Err_101.
                this.RS232.SendString("d", "");
                passTimeout = 100;
                while (true)
                {
                    string Temp1 = "";
                    System.Threading.Thread.Sleep(10);
                    this.RS232.GetBufferContent(out Temp1);
                    if (Temp1.Length != 0)
                    {
                        if (Temp1[0] == 'd')
                        {
                            break;
                        }
                        else
                        {
                            throw new System.Exception("FD_Err_100: Wrong start character");
                        }
                    }
                    if (passTimeout == 0)
                    {
                        throw new System.Exception("FD_Err_101: Device did not answer to start character");
                    }
                    passTimeout--;
                }
                RS232.ClearBuffer();
                this.SetOverallProgress(20);
                // Each byte is appended after the flush check, so the byte at index 2048 opens the
                // second block, while the flush at that index sends bytes 0 to 2047.
                foreach (byte dataByte in buffer)
                {
                    // The flush runs at index 2048, 4096 and so on, before the byte at that index
                    // is added. For example, a 5000-byte buffer reaches this branch at 2048 and
                    // 4096.
                    if ((index % iSizeOfBuf_CALROREX) == 0 && index != 0)
                    {
                        // These per-block flags are reset so each block waits for its own
                        // acknowledgement and its own 'e' prefix. flag, flashErased and the
                        // version fields are not reset and carry over.
                        checkSumOk = false;
                        eraseFlashingDone = false;
                        downloadDoneOk = false;
                        if (flashErased)
                        {
                            // 400 polls is about 4 s per block. The 3000 polls (about 30 s) apply
                            // to every block sent before a 'd' reply has set flashErased.
                            passTimeout = 400;
                        }
                        else
                        {
                            passTimeout = 3000;
                        }

                        // The 16-bit sum goes out low byte first, and any carry above 16 bits is
                        // dropped. A sum of 0x1ABCD sends 0xCD, then 0xAB.
                        strSendBuffer += ((char)(checkSum & 0xff)).ToString();
                        strSendBuffer += ((char)((checkSum & 0xff00) >> 8)).ToString();
                        checkSum = 0;
                        // Only the first block carries the device header, e.g. "CALROREX-C IF SW
                        // 1.23 P 4.56". Its first 28 characters
                        // are kept and checked when the first reply arrives.
                        if (index == iSizeOfBuf_CALROREX)
                        {
                            strDeviceName = strSendBuffer.Substring(0, 28);
                        }

                        if (strSendBuffer.Length != 0)
                        {
                            // After the block is sent, the do-loop polls every 10 ms. It ends when
                            // downloadDoneOk is set, when a terminal reply throws, or when
                            // passTimeout runs out.
                            RS232.SendString(strSendBuffer, "");

                            // state counts the digits of an error code and exp_value accumulates
                            // them. Both start fresh for every block.
                            Int32 state = 0;
                            Int32 exp_value = 0;
                            do
                            {
                                System.Threading.Thread.Sleep(10); //wait 10ms

                                // The timeout is tested before reading. With passTimeout at 400,
                                // the loop makes exactly 400 reads and throws FD_Err_120 on the
                                // 401st pass.
                                if (passTimeout <= 0)
                                {
                                    throw new System.Exception("FD_Err_120: Time out, sensor stalled.");
                                }
                                passTimeout--;

                                RS232.GetBufferContent(out sTemp);
                                SetDebugInfo("1:" + sTemp);
                                if (sTemp.Length != 0)
                                {
                                    // A reply that starts with 'g', 'p' or 'v' is followed by a
                                    // five-character field. If fewer than six characters have
                                    // arrived, one more read after 20 ms gives the rest time to
                                    // come in before parsing.
                                    switch (sTemp[0])
                                    {
                                        case 'g':
                                        case 'p':
                                        case 'v':
                                            if (sTemp.Length < 6)
                                            {
                                                System.Threading.Thread.Sleep(20);
                                                RS232.GetBufferContent(out sTemp);
                                                SetDebugInfo("2:" + sTemp);
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                // On the first block, any non-empty reply is taken as the
                                // go-ahead, and its content is not parsed on this pass. The header
                                // taken from the file is validated instead, so a file with the
                                // wrong layout fails with FD_Err_102 before more data is sent.
                                if (firstDownload && sTemp.Length != 0)
                                {
                                    // Check name of modul
                                    if (String.Compare(strDeviceName.Substring(0, 9), "CALROREX-") != 0) // Check first 9 letters
                                        throw new System.Exception("FD_Err_102: Wrong start sequence");
                                    if (String.Compare(strDeviceName.Substring(10, 7), " IF SW ") != 0) // Check 7 letters from 10 on
                                        throw new System.Exception("FD_Err_102: Wrong start sequence");
                                    if (strDeviceName[18] != '.')
                                        throw new System.Exception("FD_Err_102: Wrong start sequence");
                                    if (String.Compare(strDeviceName.Substring(21, 3), " P ") != 0)
                                        throw new System.Exception("FD_Err_102: Wrong start sequence");
                                    if (strDeviceName[25] != '.')
                                        throw new System.Exception("FD_Err_102: Wrong start sequence");

                                    // decide the generation
                                    file_Dev = (strDeviceName[9] - 'A') + 1;
                                    // The generation letter becomes an offset and is then OR-ed
                                    // with 'P'. For 'C', 'C' - 'A' + 1 = 3, and 0x50 | 3 = 0x53,
                                    // the code of 'S'. As a decimal number that is 83, the value
                                    // the device must report after 'g'.
                                    file_Dev = 'P' | file_Dev;

                                    // Get Software Version and Param-Version
                                    file_Sw = ((strDeviceName[17] - '0') * 100) + ((strDeviceName[19] - '0') * 10) + (strDeviceName[20] - '0');
                                    // The parameter version uses the same layout around the dot at
                                    // position 25: "4.56" gives 456. This value is compared as a
                                    // whole number against the digits the device sends after 'p'.
                                    file_SysPar = ((strDeviceName[24] - '0') * 100) + ((strDeviceName[26] - '0') * 10) + ((strDeviceName[27] - '0'));

                                    // Software version 123 is shown as "1.23", using the current
                                    // culture's decimal separator. The parameter version is shown
                                    // as a plain number, such as 456.
                                    string SubSw = (file_Sw / 100.0).ToString("0.00");
                                    string SubSysPar = file_SysPar.ToString();
                                    char SubDG = 'A';
                                    // send DG, FW, SysParam
                                    SubDG = (char)('A' + (file_Dev & 0x0f) - 1);
                                    // SubDG reverses the generation mapping: 0x53 & 0x0f is 3, and
                                    // 'A' + 3 - 1 gives 'C'. The version text then reads
                                    // "CALROREX/FLS-C IF SW 1.23 P 456".
                                    this.SetVersionText("CALROREX/FLS-" + SubDG.ToString() + " IF SW " + SubSw + " P " + SubSysPar);
                                    DoEvents();

                                    // The single byte at offset 256 of the first block becomes the
                                    // progress maximum for the 'Copy_RAM' stage, so it ranges from
                                    // 0 to 255.
                                    int iLength = strSendBuffer[256];
                                    this.SetOverallProgress(30);
                                    this.SetProgressMax(iLength);
                                    this.SetStatusText("Copy_RAM");
                                    DoEvents();
                                    this.SetProgressBar(0);
                                    // Setting downloadDoneOk ends the wait for block one at once,
                                    // and the next block is sent without any further reply. The
                                    // receive buffer is cleared so the triggering reply is not
                                    // parsed later.
                                    firstDownload = false;
                                    downloadDoneOk = true;
                                    RS232.ClearBuffer();
                                    sTemp = "";
                                    flag = false;
                                }
                                else // first check succeeded
                                {


                                    // Each character of a reply is handled separately, so several
                                    // status letters in one read are all acted on, in the order
                                    // they arrived.
                                    foreach (char item in sTemp)
                                    {
                                        switch (item)
                                        {
                                            case 'e':
                                                // 'e' announces an error report: from here until the
                                                // next block, digits build an error code instead of
                                                // version fields, and most status letters are
                                                // ignored.
                                                eraseFlashingDone = true;
                                                RS232.ClearBuffer();
                                                break;
                                            // 't' steps the progress bar during the stage before
                                            // the erase is reported. Once 'd' has set flag, 't'
                                            // has no effect, not even the buffer clear.
                                            case 't':
                                                if (!flag)
                                                {
                                                    if (!eraseFlashingDone)
                                                    {
                                                        this.ProgressBarStep();
                                                        DoEvents();
                                                    }
                                                    RS232.ClearBuffer();
                                                }
                                                break;
                                            case 'd':
                                                // 'd' reports the erase finished. The progress bar
                                                // is reset with maximum -1, whose meaning is left to
                                                // the override. flashErased shortens later timeouts,
                                                // and the block counts as acknowledged. After 'e' it
                                                // is ignored.
                                                if (!eraseFlashingDone)
                                                {
                                                    flag = true;
                                                    RS232.ClearBuffer();
                                                    this.SetProgressBar(0);
                                                    this.SetProgressMax(-1);
                                                    this.SetOverallProgress(60);
                                                    this.SetStatusText("Erased_Flashing");
                                                    DoEvents();
                                                    flashErased = true;
                                                    downloadDoneOk = true;
                                                }
                                                break;
                                            case 'f':
                                                // 'f' resets the progress bar to a maximum of 20
                                                // under the "Downloader_Transmitted" status. It does
                                                // not end the wait for the block.
                                                if (!eraseFlashingDone)
                                                {
                                                    RS232.ClearBuffer();
                                                    this.SetProgressBar(0);
                                                    this.SetProgressMax(20);
                                                    this.SetOverallProgress(40);
                                                    this.SetStatusText("Downloader_Transmitted");
                                                    DoEvents();
                                                }
                                                break;
                                            case 'b':
                                                // 'b' acknowledges a data block: one progress step
                                                // is taken and the wait for this block ends, so the
                                                // next block can be collected.
                                                if (!eraseFlashingDone)
                                                {
                                                    this.ProgressBarStep();
                                                    this.SetStatusText("Download_Program_Data");
                                                    DoEvents();
                                                    downloadDoneOk = true;
                                                }
                                                RS232.ClearBuffer();
                                                break;
                                            case 'a':
                                                // 'a' resends the complete block, checksum included,
                                                // under the "Cable_Break" status. The wait continues
                                                // with whatever timeout remains for this block.
                                                if (!eraseFlashingDone)
                                                {
                                                    this.SetStatusText("Cable_Break");
                                                    DoEvents();
                                                    RS232.SendString(strSendBuffer, "");
                                                }
                                                RS232.ClearBuffer();
                                                break;
                                            case 'c':
                                                // 'c' only records that the device reported a good
                                                // checksum. The outcome is decided when 'x' arrives.
                                                this.SetOverallProgress(100);
                                                checkSumOk = true;
                                                break;
                                            case 'x':
                                                // 'x' ends every download by throwing. FD_Err_124 is
                                                // the success message, so callers must read the
                                                // message rather than treat every exception as
                                                // failure. The catch below closes the port in both
                                                // cases.
                                                this.SetOverallProgress(100);
                                                this.SetProgressToMax();
                                                if (checkSumOk)
                                                {
                                                    throw new System.Exception("FD_Err_124: Download successful, check sum ok.");
                                                }
                                                else
                                                {
                                                    throw new System.Exception("FD_Err_125: Download done, check sum failed.");
                                                }
                                            // 'v', 'g' and 'p' arm the field parsers in the
                                            // default branch for software version, device
                                            // generation and parameter version. The following five
                                            // characters are then collected.
                                            case 'v':
                                                RS232.ClearBuffer();
                                                sTemp = "";
                                                swVersion = true;
                                                break;
                                            case 'g':
                                                RS232.ClearBuffer();
                                                sTemp = "";
                                                deviceType = true;
                                                break;
                                            case 'p':
                                                RS232.ClearBuffer();
                                                sTemp = "";
                                                sysParamVersion = true;
                                                break;
                                            case 'q':
                                                // 'q' asks for the go or no-go decision after the
                                                // fields have been reported. On rejection, 'c' is
                                                // sent before throwing. On acceptance, 'd' is sent
                                                // to start the erase.
                                                RS232.ClearBuffer();
                                                sTemp = "";
                                                // check generation
                                                if (matched_Dev != file_Dev && matched_Dev != 255)
                                                {
                                                    RS232.SendString("c", "");
                                                    throw new System.Exception("FD_Err_103: Device generation does not match.");
                                                }
                                                // A device parameter version of 255 accepts any
                                                // file. Otherwise "p00456" must match a header
                                                // parameter version of 456 exactly.
                                                if (matched_SysPar != file_SysPar && matched_SysPar != 255)
                                                {
                                                    RS232.SendString("c", "");
                                                    throw new System.Exception("FD_Err_104: System paramter version does not match.");
                                                }
                                                // Software is refused only when the file version is
                                                // lower than the device version and the user
                                                // declines. A device "v00130" against file 123 calls
                                                // AskUserForceDownload(130, 123). The base override
                                                // returns false, which aborts with FD_Err_105. A
                                                // device value of 65535 accepts any version.
                                                if (matched_Sw != 65535 && file_Sw < matched_Sw && !AskUserForceDownload(matched_Sw, file_Sw))
                                                {
                                                    RS232.SendString("c", "");
                                                    throw new System.Exception("FD_Err_105: Invalid software version.");
                                                }
                                                else
                                                {
                                                    RS232.SendString("d", "");
                                                    this.SetStatusText("Erasing_Flash");
                                                }
                                                break;
                                            // The raw control characters 0x11 and 0x12 report
                                            // RAM-stage errors and abort at any point, whether or
                                            // not 'e' has been seen.
                                            case (char)0x011:
                                                throw new System.Exception("FD_Err_121: Too large RAM block.");
                                            case (char)0x012:
                                                throw new System.Exception("FD_Err_122: RAM programming error.");
                                            default:
                                                // After 'e', each digit adds to a four-digit code,
                                                // and the fourth digit always throws: either a
                                                // listed FD_Err message or FD_Err_199 with the
                                                // number. For example, "e1062" gives 1062 and
                                                // FD_Err_137. Non-digit characters neither add to
                                                // the code nor reset the digit count.
                                                if (eraseFlashingDone && item >= '0' && item < ':')
                                                {
                                                    exp_value = exp_value * 10 + (item - '0');
                                                    state++;
                                                    if (state >= 4)
                                                    {
                                                        state = 0;
                                                        switch (exp_value)
                                                        {
                                                            case 1001: throw new System.Exception("FD_Err_110: Wrong Flash API Version Hex.");               //Flash-API (18): Wrong Flash API Version Hex
                                                            case 1002: throw new System.Exception("FD_Err_111: Wrong Flash API Version.");                   //Flash-API (18): Wrong Flash API Version
                                                            case 1003: throw new System.Exception("FD_Err_112: Too large block to write.");                  //Flash-API (18): Too large block to write
                                                            case 1004: throw new System.Exception("FD_Err_113: No reply from host.");                        //Flash-API (18): No reply from host
                                                            case 1010: throw new System.Exception("FD_Err_114: General I2C error.");                         //Flash-API (18): General I2C error
                                                            case 1011: throw new System.Exception("FD_Err_115: Arbitration lost on I2C.");                   //Flash-API (18): Arbitration lost on I2C
                                                            case 1012: throw new System.Exception("FD_Err_116: Nack error on I2C.");                         //Flash-API (18): Nack error on I2C
                                                            case 1013: throw new System.Exception("FD_Err_117: Bus busy error on I2C.");                     //Flash-API (18): Bus busy error on I2C
                                                            case 1014: throw new System.Exception("FD_Err_118: I2C EEPROM size error.");                     //Flash-API (18): I2C EEPROM size error
                                                            case 1015: throw new System.Exception("FD_Err_119: I2C EEPROM read error.");                     //Flash-API (18): I2C EEPROM read error
                                                            case 1016: throw new System.Exception("FD_Err_120: Device time out error.");                     //Flash-API (18): Device time out error
                                                            case 1040: throw new System.Exception("FD_Err_128: Flash address error.");                       //Flash-API (18): Flash address error
                                                            case 1041: throw new System.Exception("FD_Err_129: Flash block size error.");                    //Flash-API (18): Flash block size error
                                                            case 1050:
                                                            case 2010: throw new System.Exception("FD_Err_130: API CSM locked.");                            //Flash-API (18) or Flash-API(28): CSM locked
                                                            case 1051:
                                                            case 2011: throw new System.Exception("FD_Err_131: API Revid invalid.");                         //Flash-API (18) or Flash-API(28): Revid invalid
                                                            case 1052:
                                                            case 2012: throw new System.Exception("FD_Err_132: API Addr invalid.");                          //Flash-API (18) or Flash-API(28): Addr invalid
                                                            case 1053:
                                                            case 2013: throw new System.Exception("FD_Err_133: API Part ID incorrect.");                     //Flash-API (18) or Flash-API(28): Part ID incorrect
                                                            case 1054:
                                                            case 2014: throw new System.Exception("FD_Err_134: API Silicon missmatch.");                     //Flash-API (18) or Flash-API(28): Silicon missmatch
                                                            case 1060:
                                                            case 2020: throw new System.Exception("FD_Err_135: API No sector.");                             //Flash-API (18) or Flash-API(28): No sector
                                                            case 1061:
                                                            case 2021: throw new System.Exception("FD_Err_136: API Fail precondition.");                     //Flash-API (18) or Flash-API(28): Fail precondition
                                                            case 1062:
                                                            case 2022: throw new System.Exception("FD_Err_137: API Fail erase.");                            //Flash-API (18) or Flash-API(28): Fail erase
                                                            case 1063:
                                                            case 2023: throw new System.Exception("FD_Err_138: API Fail compact.");                         //Flash-API (18) or Flash-API(28): Fail compact
                                                            case 1064:
                                                            case 2024: throw new System.Exception("FD_Err_139: API Fail precompact.");                       //Flash-API (18) or Flash-API(28): Fail precompact
                                                            case 1070:
                                                            case 2030: throw new System.Exception("FD_Err_140: API Fail program.");                          //Flash-API (18) or Flash-API(28): Fail program
                                                            case 1071:
                                                            case 2031: throw new System.Exception("FD_Err_141: API Fail zero bit error.");                   //Flash-API (18) or Flash-API(28): Fail zero bit error
                                                            case 1080:
                                                            case 2040: throw new System.Exception("FD_Err_142: API Fail verify.");                           //Flash-API (18) or Flash-API(28): Fail verify
                                                            case 1081:
                                                            case 2999: throw new System.Exception("FD_Err_143: API Busy.");                                  //Flash-API (18) or Flash-API(28): Busy
                                                            default: throw new System.Exception("FD_Err_199: Error " + exp_value.ToString() + " occured."); //Flash-API (18) or Flash-API(28): Unknown Error
                                                        }
                                                    }
                                                    RS232.ClearBuffer();
                                                }
                                                // Device generation: every character after 'g' is
                                                // counted, but only digits are added, in decimal.
                                                // "g00083" gives 83. After the fifth character the
                                                // field closes and 'd' is sent so the device
                                                // continues.
                                                if (deviceType)
                                                {
                                                    count_Dev++;
                                                    if (item >= '0' && item < ':')
                                                    {
                                                        if (count_Dev > 0 || ((item - '0') != 0))
                                                        {
                                                            matched_Dev = matched_Dev * 10 + (item - '0');
                                                        }
                                                    }
                                                    if (count_Dev == 5)
                                                    {
                                                        deviceType = false;
                                                        RS232.SendString("d", "");
                                                        // continue skips the remaining field checks for this
                                                        // character, so the character that closes the
                                                        // generation field cannot also feed another armed
                                                        // field.
                                                        continue;
                                                    }
                                                }

                                                // Parameter version: the same five-character rule
                                                // applies, so "p00456" gives 456. When the field
                                                // closes, 'd' is sent again.
                                                if (sysParamVersion)
                                                {
                                                    count_SysPar++;
                                                    if (item >= '0' && item < ':')
                                                    {
                                                        if (count_SysPar > 0 || ((item - '0') != 0))
                                                        {
                                                            matched_SysPar = matched_SysPar * 10 + (item - '0');
                                                        }
                                                    }
                                                    if (count_SysPar == 5)
                                                    {
                                                        sysParamVersion = false;
                                                        RS232.SendString("d", "");
                                                        continue;
                                                    }
                                                }

                                                // Software version: "v00123" gives 123, which is
                                                // compared with file_Sw when 'q' arrives. There is
                                                // no continue here, since this is the last field
                                                // check.
                                                if (swVersion)
                                                {
                                                    count_Sw++;
                                                    if (item >= '0' && item < ':')
                                                    {
                                                        if (count_Sw > 0 || ((item - '0') != 0))
                                                        {
                                                            matched_Sw = matched_Sw * 10 + (item - '0');
                                                        }
                                                    }
                                                    if (count_Sw == 5)
                                                    {
                                                        swVersion = false;
                                                        RS232.SendString("d", "");
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                }
                            }
                            while (!downloadDoneOk);
                            // Once the block is acknowledged, the receive buffer and the block
                            // text are cleared before the next block starts collecting.
                            RS232.ClearBuffer();
                            strSendBuffer = "";
                        }
                    }
                    // Every byte is stored after the flush, including the first byte of a new
                    // block. The pairing by buffer index stays aligned with block boundaries
                    // because 2048 is even.
                    strSendBuffer += ((char)dataByte).ToString();
                    if ((index % 2) == 0)
                    {
                        c_low = (char)dataByte;
                    }
                    else
                    {
                        // An odd index completes a word: the current byte is the high half and
                        // c_low the low half, added to the running sum.
                        checkSum += (ushort)((dataByte << 8) | c_low);
                    }
                    index++;
                }
            }
            catch (System.Exception ex)
            {
                // Cleanup runs on every exit, including the success exception. The port is closed,
                // so another download needs OpenPort again. The same exception object is rethrown
                // to the caller.
                RS232.ClearBuffer();
                RS232.Close();
                DoEvents();
                throw (ex);
            }
        }

        // ------------------------------------------------------------
        // Function:	Download_Velaro_Modul
        // Description:	The download function for Velaro BSL
        // ------------------------------------------------------------
        public void Download_Velaro_Modul(byte[] buffer, Int32 lengthBuffer)
        {
            // There is no handshake and no per-block acknowledgement. The data goes out in packets
            // of SIZE_OF_DATA_PACKET bytes, and one reply read taken 2 s after the last packet
            // decides the result.
            string sTemp = "";
            int SIZE_OF_DATA_PACKET = 20;
            int i = 0;
            // j is the last index sent, so bytes of buffer beyond lengthBuffer are ignored. A
            // lengthBuffer larger than the array raises an index error, which the catch below
            // closes the port on and rethrows.
            int j = lengthBuffer - 1;
            try
            {
                RS232.ClearBuffer();
                this.SetProgressMax(lengthBuffer);
                // The version text is ModulFwName, which must be set through SetModulFWName
                // beforehand.
                this.SetVersionText(ModulFwName);
                this.SetStatusText("Download_Program_Data");   //"Downloading Program Data"
                this.SetProgressMax(lengthBuffer);
                this.SetOverallProgress(10);

                string strSend = "";
                do
                {
                    // i advances across loop passes. With lengthBuffer 45 the packets hold 20, 20
                    // and then 5 bytes. Because the outer loop is a do-while, a lengthBuffer of 0
                    // still sends one empty string.
                    for (Int32 k = 1; k <= SIZE_OF_DATA_PACKET && i <= j; i++, k++)
                    {
                        strSend += ((char)buffer[i]).ToString();
                    }
                    System.Threading.Thread.Sleep(5);
                    RS232.SendString(strSend, "");
                    // One progress step is taken per packet sent, while the progress maximum set
                    // above is the byte count.
                    this.ProgressBarStep();
                    strSend = "";
                } while (i <= j);

                this.SetOverallProgress(80);
                DoEvents();

                // One read after a fixed 2 s pause: whatever has arrived by then is compared with
                // exact strings, so a reply that is late, split or padded falls into the failure
                // branch.
                System.Threading.Thread.Sleep(2000);
                RS232.GetBufferContent(out sTemp);
                this.SetProgressToMax();
                this.SetOverallProgress(100);
                DoEvents();

                // Two specific error replies map to the parameter-version error. Exactly
                // "?\r\n?\r\n" means success. Anything else, including an empty read, is
                // FD_Err_125. As in the other downloads, success is thrown as FD_Err_124.
                if ((sTemp == "?\r\n@E289\r\n") || (sTemp == "?\r\n@E279\r\n"))
                {
                    throw new System.Exception("FD_Err_104: System paramter version does not match.");
                }
                else if (sTemp != "?\r\n?\r\n")
                {
                    throw new System.Exception("FD_Err_125: Download done, check sum failed.");
                }
                else
                {
                    throw new System.Exception("FD_Err_124: Download successful, check sum ok.");
                }
            }
            catch (System.Exception ex)
            {
                // The port is closed on every exit, success included, before the exception reaches
                // the caller.
                RS232.ClearBuffer();
                RS232.Close();
                DoEvents();
                throw (ex);
            }
        }

        // ------------------------------------------------------------
        // Function:	Download_DSeries_IfBoard
        // Description:	The download function for CALROREX BSL (sometimes referred to
        //	as D-Series IF Board)
        // ------------------------------------------------------------
        public void Download_DSeries_IfBoard(byte[] buffer)
        {
            // This uses the same handshake, block loop and reply letters as Download_CALROREX,
            // with these differences: 1030-byte blocks, a byte-sum checksum, and a 31-character
            // header with a two-digit generation and a four-digit software version. The per-block
            // timeout is a fixed 1000 polls, about 10 s.
            string sTemp = "";
            try
            {
                Boolean flag = false;
                Int32 index = 0;
                Boolean eraseFlashingDone = false;
                Boolean downloadDoneOk = false;
                Boolean checkSumOk = false;
                Boolean firstDownload = true;
                Boolean deviceType = false;
                Boolean sysParamVersion = false;
                Boolean swVersion = false;
                Int32 matched_Dev = 0;
                Int32 matched_Sw = 0;
                Int32 matched_SysPar = 0;
                Int32 count_Dev = 0;
                Int32 count_Sw = 0;
                Int32 count_SysPar = 0;
                Int32 file_Dev = 0;
                Int32 file_Sw = 0;
                Int32 file_SysPar = 0;

                uint checkSum = 0;

                string strSendBuffer = "";
                string strDeviceName = "";
                int passTimeout = 1;

                this.SetOverallProgress(15);
                System.Threading.Thread.Sleep(100); // wait 100 ms
                RS232.ClearBuffer();

                // The handshake matches Download_CALROREX: the first character of the first reply
                // must be 'd', and it must arrive within 100 polls.
                this.RS232.SendString("d", "");
                passTimeout = 100;
                while (true)
                {
                    string Temp1 = "";
                    System.Threading.Thread.Sleep(10);
                    this.RS232.GetBufferContent(out Temp1);
                    if (Temp1.Length != 0)
                    {
                        if (Temp1[0] == 'd')
                        {
                            break;
                        }
                        else
                        {
                            throw new System.Exception("FD_Err_100: Wrong start character");
                        }
                    }
                    if (passTimeout == 0)
                    {
                        throw new System.Exception("FD_Err_101: Device did not answer to start character");
                    }
                    passTimeout--;
                }
                RS232.ClearBuffer();
                this.SetOverallProgress(20);
                // The flush runs at index 1030, 2060 and so on. For example, a 3000-byte buffer
                // reaches the flush at 1030 and 2060.
                foreach (byte dataByte in buffer)
                {
                    // Blocks are 1030 bytes here. Each one is flushed when the following block
                    // starts, with a 16-bit sum appended low byte first. As in the CALROREX path, the
                    // trailing block is never sent.
                    if ((index % iSizeOfBuf_DSeries_IfBoard) == 0 && index != 0)
                    {
                        checkSumOk = false;
                        eraseFlashingDone = false;
                        downloadDoneOk = false;
                        // There is no flashErased here, so every block gets the same 1000 polls
                        // whether or not the erase has been reported.
                        passTimeout = 1000;

                        // As in Download_CALROREX, the sum goes out low byte first. A byte sum of
                        // 0x1F2A3 sends 0xA3, then 0xF2.
                        strSendBuffer += ((char)(checkSum & 0xff)).ToString();
                        strSendBuffer += ((char)((checkSum & 0xff00) >> 8)).ToString();
                        
                        checkSum = 0;
                        if (index == iSizeOfBuf_DSeries_IfBoard)
                        {
                            // The header is the first 31 characters of the first block, laid out
                            // like "D-SERIES DG 03 IF FW 12.34 P 05". Characters 9 to 11 are not
                            // checked.
                            strDeviceName = strSendBuffer.Substring(0, 31);
                        }
                        
                        if (strSendBuffer.Length != 0)
                        {
                            // One SendString per block, then polling every 10 ms until an
                            // acknowledgement, a terminal reply or the timeout.
                            RS232.SendString(strSendBuffer, "");

                            Int32 state = 0;
                            Int32 exp_value = 0;
                            do
                            {
                                System.Threading.Thread.Sleep(10); //wait 10ms

                                if (passTimeout <= 0)
                                {
                                    throw new System.Exception("FD_Err_120: Time out, sensor stalled.");
                                }
                                passTimeout--;

                                RS232.GetBufferContent(out sTemp);
                                SetDebugInfo("1:" + sTemp);
                                if (sTemp.Length != 0)
                                {
                                    switch (sTemp[0])
                                    {
                                        case 'g':
                                        case 'p':
                                        case 'v':
                                            // As in Download_CALROREX, a short reply starting with
                                            // 'g', 'p' or 'v' gets one more read after 20 ms so
                                            // its five-character field can arrive.
                                            if (sTemp.Length < 6)
                                            {
                                                System.Threading.Thread.Sleep(20);
                                                RS232.GetBufferContent(out sTemp);
                                                SetDebugInfo("2:" + sTemp);
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                // As in the CALROREX path, any non-empty first reply triggers the
                                // header check and is not parsed itself.
                                if (firstDownload && sTemp.Length != 0)
                                {
                                    // Check name of modul
                                    if (String.Compare(strDeviceName.Substring(0, 9), "D-SERIES ") != 0) // Check first 9 letters
                                        throw new System.Exception("FD_Err_102: Wrong start sequence");
                                    // The fixed positions checked are "D-SERIES " at 0, " IF FW "
                                    // at 14, '.' at 23 and " P " at 26. The digit positions
                                    // themselves are not checked as digits.
                                    if (String.Compare(strDeviceName.Substring(14, 7), " IF FW ") != 0) // Check 7 letters from 14 on
                                        throw new System.Exception("FD_Err_102: Wrong start sequence");
                                    if (strDeviceName[23] != '.')
                                        throw new System.Exception("FD_Err_102: Wrong start sequence");
                                    if (String.Compare(strDeviceName.Substring(26, 3), " P ") != 0)
                                        throw new System.Exception("FD_Err_102: Wrong start sequence");

                                    // decide the generation
                                    file_Dev = ((strDeviceName[12] - '0') * 10) + (strDeviceName[13] - '0');

                                    // Get Software Version and Param-Version
                                    file_Sw = ((strDeviceName[21] - '0') * 1000) + ((strDeviceName[22] - '0') * 100) + ((strDeviceName[24] - '0') * 10) + (strDeviceName[25] - '0');
                                    // Generation comes from the two digits at 12 and 13. Software
                                    // comes from the digits at 21, 22, 24 and 25 around the dot.
                                    // Parameter version comes from the digits at 29 and 30. The
                                    // example header gives 3, 1234 and 5.
                                    file_SysPar = ((strDeviceName[29] - '0') * 10) + ((strDeviceName[30] - '0'));

                                    // 1234 / 100.0 with the "00.00" format shows "12.34", and 500
                                    // would show "05.00". The separator follows the current
                                    // culture.
                                    string SubSw = (file_Sw / 100.0).ToString("00.00");
                                    string SubSysPar = file_SysPar.ToString();
                                    // The generation is shown as a number, such as "DG 3", rather
                                    // than as a letter.
                                    string SubDG = file_Dev.ToString();
                                    // send DG, FW, SysParam
                                    this.SetVersionText("D-SERIES " + "DG " + SubDG + " IF FW " + SubSw + " P " + SubSysPar);
                                    DoEvents();

                                    // The progress maximum for 'Copy_RAM' is a 16-bit
                                    // little-endian value at offsets 100 and 101 of the first
                                    // block. Bytes 0x10 and 0x02 give 0x0210, which is 528.
                                    int iLength = strSendBuffer[100] | (strSendBuffer[101] << 8);
                                    this.SetOverallProgress(30);
                                    this.SetProgressMax(iLength);
                                    this.SetStatusText("Copy_RAM");
                                    DoEvents();
                                    this.SetProgressBar(0);
                                    firstDownload = false;
                                    flag = false;
                                    RS232.ClearBuffer();
                                    // Unlike the CALROREX path, the first reply does not end the block
                                    // wait. 'd' is sent so the device continues, and the loop
                                    // waits for a later 'd' or 'b'.
                                    RS232.SendString("d", "");
                                }
                                else // first check succeeded
                                {
                                    // The letters have the same meanings as in Download_CALROREX,
                                    // apart from the 'd', 'c', 'x' and field-letter differences
                                    // noted below.
                                    foreach (char item in sTemp)
                                    {
                                        switch (item)
                                        {
                                            case 'e':
                                                eraseFlashingDone = true;
                                                RS232.ClearBuffer();
                                                break;
                                            case 't':
                                                if (!flag)
                                                {
                                                    if (!eraseFlashingDone)
                                                    {
                                                        this.ProgressBarStep();
                                                        DoEvents();
                                                    }
                                                    RS232.ClearBuffer();
                                                }
                                                break;
                                            case 'd':
                                                if (!eraseFlashingDone)
                                                {
                                                    // 'd' mutes later 't' steps and ends the wait for
                                                    // the block. There is no timeout change here, unlike
                                                    // the CALROREX path.
                                                    flag = true;
                                                    RS232.ClearBuffer();
                                                    this.SetProgressBar(0);
                                                    this.SetProgressMax(-1);
                                                    this.SetOverallProgress(60);
                                                    this.SetStatusText("Erased_Flashing");
                                                    DoEvents();
                                                    downloadDoneOk = true;
                                                }
                                                break;
                                            case 'f':
                                                if (!eraseFlashingDone)
                                                {
                                                    RS232.ClearBuffer();
                                                    this.SetProgressBar(0);
                                                    this.SetProgressMax(20);
                                                    this.SetOverallProgress(40);
                                                    this.SetStatusText("Downloader_Transmitted");
                                                    DoEvents();
                                                }
                                                break;
                                            case 'b':
                                                if (!eraseFlashingDone)
                                                {
                                                    this.ProgressBarStep();
                                                    this.SetStatusText("Download_Program_Data");
                                                    DoEvents();
                                                    downloadDoneOk = true;
                                                }
                                                RS232.ClearBuffer();
                                                break;
                                            case 'a':
                                                if (!eraseFlashingDone)
                                                {
                                                    this.SetStatusText("Cable_Break");
                                                    DoEvents();
                                                    RS232.SendString(strSendBuffer, "");
                                                }
                                                RS232.ClearBuffer();
                                                break;
                                            case 'c':
                                                // 'c' sets overall progress to 80 here, not 100. 100
                                                // is set once 'x' arrives.
                                                this.SetOverallProgress(80);
                                                checkSumOk = true;
                                                break;
                                            case 'x':
                                                // 'x' closes the port and waits 2 s before throwing
                                                // FD_Err_124 or FD_Err_125. The catch below then
                                                // clears the buffer and closes again.
                                                ClosePort();
                                                System.Threading.Thread.Sleep(2000);
                                                this.SetOverallProgress(100);
                                                this.SetProgressToMax();
                                                if (checkSumOk)
                                                {
                                                    throw new System.Exception("FD_Err_124: Download successful, check sum ok.");
                                                }
                                                else
                                                {
                                                    throw new System.Exception("FD_Err_125: Download done, check sum failed.");
                                                }
                                            // Unlike the CALROREX path, sTemp is not cleared here, so
                                            // the digits that follow in the same read are parsed
                                            // as the version value.
                                            case 'v':
                                                RS232.ClearBuffer();
                                                swVersion = true;
                                                break;
                                            case 'g':
                                                RS232.ClearBuffer();
                                                deviceType = true;
                                                break;
                                            case 'p':
                                                RS232.ClearBuffer();
                                                sysParamVersion = true;
                                                break;
                                            // The decision on 'q' follows the CALROREX rules, with
                                            // this header's numbers: generation 3 must match
                                            // "g00003", and a device "v01300" against file 1234
                                            // leads to AskUserForceDownload(1300, 1234).
                                            case 'q':
                                                RS232.ClearBuffer();
                                                sTemp = "";
                                                // check generation
                                                if (matched_Dev != file_Dev && matched_Dev != 255)
                                                {
                                                    RS232.SendString("c", "");
                                                    throw new System.Exception("FD_Err_103: Device generation does not match.");
                                                }
                                                if (matched_SysPar != file_SysPar && matched_SysPar != 255)
                                                {
                                                    RS232.SendString("c", "");
                                                    throw new System.Exception("FD_Err_104: System paramter version does not match.");
                                                }
                                                if (matched_Sw != 65535 && file_Sw < matched_Sw && !AskUserForceDownload(matched_Sw, file_Sw))
                                                {
                                                    RS232.SendString("c", "");
                                                    throw new System.Exception("FD_Err_105: Invalid software version.");
                                                }
                                                else
                                                {
                                                    RS232.SendString("d", "");
                                                    this.SetStatusText("Erasing_Flash");
                                                }
                                                break;
                                            case (char)0x011:
                                                throw new System.Exception("FD_Err_121: Too large RAM block.");
                                            case (char)0x012:
                                                throw new System.Exception("FD_Err_122: RAM programming error.");
                                            default:
                                                // After 'e', digits build a four-digit error code
                                                // exactly as in Download_CALROREX, and the fourth
                                                // digit always throws.
                                                if (eraseFlashingDone && item >= '0' && item < ':')
                                                {
                                                    exp_value = exp_value * 10 + (item - '0');
                                                    state++;
                                                    if (state >= 4)
                                                    {
                                                        state = 0;
                                                        switch (exp_value)
                                                        {
                                                            case 1001: throw new System.Exception("FD_Err_110: Wrong Flash API Version Hex.");               //Flash-API (18): Wrong Flash API Version Hex
                                                            case 1002: throw new System.Exception("FD_Err_111: Wrong Flash API Version.");                   //Flash-API (18): Wrong Flash API Version
                                                            case 1003: throw new System.Exception("FD_Err_112: Too large block to write.");                  //Flash-API (18): Too large block to write
                                                            case 1004: throw new System.Exception("FD_Err_113: No reply from host.");                        //Flash-API (18): No reply from host
                                                            case 1010: throw new System.Exception("FD_Err_114: General I2C error.");                         //Flash-API (18): General I2C error
                                                            case 1011: throw new System.Exception("FD_Err_115: Arbitration lost on I2C.");                   //Flash-API (18): Arbitration lost on I2C
                                                            case 1012: throw new System.Exception("FD_Err_116: Nack error on I2C.");                         //Flash-API (18): Nack error on I2C
                                                            case 1013: throw new System.Exception("FD_Err_117: Bus busy error on I2C.");                     //Flash-API (18): Bus busy error on I2C
                                                            case 1014: throw new System.Exception("FD_Err_118: I2C EEPROM size error.");                     //Flash-API (18): I2C EEPROM size error
                                                            case 1015: throw new System.Exception("FD_Err_119: I2C EEPROM read error.");                     //Flash-API (18): I2C EEPROM read error
                                                            case 1016: throw new System.Exception("FD_Err_120: Device time out error.");                     //Flash-API (18): Device time out error
                                                            case 1040: throw new System.Exception("FD_Err_128: Flash address error.");                       //Flash-API (18): Flash address error
                                                            case 1041: throw new System.Exception("FD_Err_129: Flash block size error.");                    //Flash-API (18): Flash block size error
                                                            case 1050:
                                                            case 2010: throw new System.Exception("FD_Err_130: API CSM locked.");                            //Flash-API (18) or Flash-API(28): CSM locked
                                                            case 1051:
                                                            case 2011: throw new System.Exception("FD_Err_131: API Revid invalid.");                         //Flash-API (18) or Flash-API(28): Revid invalid
                                                            case 1052:
                                                            case 2012: throw new System.Exception("FD_Err_132: API Addr invalid.");                          //Flash-API (18) or Flash-API(28): Addr invalid
                                                            case 1053:
                                                            case 2013: throw new System.Exception("FD_Err_133: API Part ID incorrect.");                     //Flash-API (18) or Flash-API(28): Part ID incorrect
                                                            case 1054:
                                                            case 2014: throw new System.Exception("FD_Err_134: API Silicon missmatch.");                     //Flash-API (18) or Flash-API(28): Silicon missmatch
                                                            case 1060:
                                                            case 2020: throw new System.Exception("FD_Err_135: API No sector.");                             //Flash-API (18) or Flash-API(28): No sector
                                                            case 1061:
                                                            case 2021: throw new System.Exception("FD_Err_136: API Fail precondition.");                     //Flash-API (18) or Flash-API(28): Fail precondition
                                                            case 1062:
                                                            case 2022: throw new System.Exception("FD_Err_137: API Fail erase.");                            //Flash-API (18) or Flash-API(28): Fail erase
                                                            case 1063:
                                                            case 2023: throw new System.Exception("FD_Err_138: API Fail compact.");                         //Flash-API (18) or Flash-API(28): Fail compact
                                                            case 1064:
                                                            case 2024: throw new System.Exception("FD_Err_139: API Fail precompact.");                       //Flash-API (18) or Flash-API(28): Fail precompact
                                                            case 1070:
                                                            case 2030: throw new System.Exception("FD_Err_140: API Fail program.");                          //Flash-API (18) or Flash-API(28): Fail program
                                                            case 1071:
                                                            case 2031: throw new System.Exception("FD_Err_141: API Fail zero bit error.");                   //Flash-API (18) or Flash-API(28): Fail zero bit error
                                                            case 1080:
                                                            case 2040: throw new System.Exception("FD_Err_142: API Fail verify.");                           //Flash-API (18) or Flash-API(28): Fail verify
                                                            case 1081:
                                                            case 2999: throw new System.Exception("FD_Err_143: API Busy.");                                  //Flash-API (18) or Flash-API(28): Busy
                                                            default: throw new System.Exception("FD_Err_199: Error " + exp_value.ToString() + " occured."); //Flash-API (18) or Flash-API(28): Unknown Error
                                                        }
                                                    }
                                                    RS232.ClearBuffer();
                                                }
                                                // The generation field "g00003" gives 3, which must
                                                // equal the two-digit generation from the header
                                                // unless the device reports 255.
                                                if (deviceType)
                                                {
                                                    count_Dev++;
                                                    if (item >= '0' && item < ':')
                                                    {
                                                        if (count_Dev > 0 || ((item - '0') != 0))
                                                        {
                                                            matched_Dev = matched_Dev * 10 + (item - '0');
                                                        }
                                                    }
                                                    if (count_Dev == 5)
                                                    {
                                                        deviceType = false;
                                                        RS232.SendString("d", "");
                                                        continue;
                                                    }
                                                }

                                                // The parameter field "p00005" gives 5, compared
                                                // with the two header digits at 29 and 30.
                                                if (sysParamVersion)
                                                {
                                                    count_SysPar++;
                                                    if (item >= '0' && item < ':')
                                                    {
                                                        if (count_SysPar > 0 || ((item - '0') != 0))
                                                        {
                                                            matched_SysPar = matched_SysPar * 10 + (item - '0');
                                                        }
                                                    }
                                                    if (count_SysPar == 5)
                                                    {
                                                        sysParamVersion = false;
                                                        RS232.SendString("d", "");
                                                        continue;
                                                    }
                                                }

                                                // The software field "v01234" gives 1234, compared
                                                // with the four-digit header version.
                                                if (swVersion)
                                                {
                                                    count_Sw++;
                                                    if (item >= '0' && item < ':')
                                                    {
                                                        if (count_Sw > 0 || ((item - '0') != 0))
                                                        {
                                                            matched_Sw = matched_Sw * 10 + (item - '0');
                                                        }
                                                    }
                                                    if (count_Sw == 5)
                                                    {
                                                        swVersion = false;
                                                        RS232.SendString("d", "");
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                }
                            }
                            while (!downloadDoneOk);
                            // The acknowledged block is discarded and the receive buffer emptied
                            // before the next block collects data.
                            RS232.ClearBuffer();
                            strSendBuffer = "";
                        }
                    }
                    
                    // The byte joins the block after the flush check, so each block starts with
                    // the byte at its flush index.
                    strSendBuffer += ((char)dataByte).ToString();
                    
                    // This checksum is a plain byte sum, where the CALROREX path sums 16-bit words.
                    // Only the low 16 bits are sent.
                    checkSum += dataByte;

                    index++;
                }
            }
            catch (System.Exception ex)
            {
                // The port is closed on every exit, including the success exception, so OpenPort
                // must be called before another download.
                RS232.ClearBuffer();
                RS232.Close();
                DoEvents();
                throw (ex);
            }
        }

        // ------------------------------------------------------------
        // Function:	Download_R8C
        // Description:	The download function for R8C
        // ------------------------------------------------------------
        public void Download_R8C(byte[] buffer)
        {
            // This uses the same 'd' handshake as the other block downloads, then 22-byte blocks
            // each followed by a one-byte checksum. The first acknowledgement must be at least 13
            // characters and is handed to DoMatchTest. Later replies are single status letters,
            // and 'c' or 'x' end the run by throwing.
            Int32 index = 0;
            Boolean downloadDoneOk = false;
            Boolean eraseFlashingDone = false;
            // matchFirst stays true until a reply of 13 or more characters has passed DoMatchTest.
            Boolean matchFirst = true;
            // firstProgramming is true at the start and again after an erase 'd'. While it is set,
            // DoUpdate runs after each send, and the next 'r' or 'b' relabels the stage.
            Boolean firstProgramming = true;
            // totalCounter counts 'b' acknowledgements so the status is refreshed on the 1st,
            // 101st, 201st and so on. A 'd' in between restarts that pattern.
            Int32 totalCounter = 0;
            // A 22-byte block sums to at most 22 × 255 = 5610, so a ushort cannot overflow here.
            ushort checkSum = 0;
            string str = "";
            // The progress maximum is 42 before the first block. Later replies reset it.
            SetProgressMax(42);
            SetOverallProgress(15);
            string Temp;
            int passTimeout;

            try
            {
                System.Threading.Thread.Sleep(100);
                RS232.ClearBuffer();
                System.Threading.Thread.Sleep(100);

                RS232.SendString("d", "");
                // 100 polls of 10 ms give about one second for the device to echo 'd'. A wrong
                // first character aborts with FD_Err_100.
                passTimeout = 100;
                while (true)
                {
                    Temp = "";
                    System.Threading.Thread.Sleep(10);
                    RS232.GetBufferContent(out Temp);
                    if (Temp.Length != 0)
                    {
                        if (Temp[0] == 'd')
                        {
                            break;
                        }
                        else
                        {
                            throw new System.Exception("FD_Err_100: Wrong start character");
                        }
                    }
                    if (passTimeout == 0)
                    {
                        throw new System.Exception("FD_Err_101: Device did not answer to start character");
                    }
                    passTimeout--;
                }
                RS232.ClearBuffer();

                // The sum starts from zero for the first block and is reset after every flush.
                checkSum = 0;
                foreach (byte dataByte in buffer)
                {
                    // The flush runs at index 22, 44 and so on, before the byte at that index is
                    // added.
                    if ((index % iTxStringBufferSize_LSM) == 0 && index != 0)
                    {
                        downloadDoneOk = false;
                        eraseFlashingDone = false;
                        // 500 polls is about 5 s for each block's acknowledgement.
                        passTimeout = 500;

                        // The checksum byte is the two's complement of the block sum, so the block
                        // bytes plus the checksum add up to 0 modulo 256. A sum of 499 gives
                        // (byte)(256 - 499) = 13, and 499 + 13 = 512.
                        checkSum = (byte)(256 - checkSum);
                        str += ((char)checkSum).ToString();
                        checkSum = 0;

                        if (str.Length != 0)
                        {
                            RS232.SendString(str, "");
                            // DoUpdate is called after each send while firstProgramming is set,
                            // which means before the first 'r' or 'b' since the start or since the
                            // last erase.
                            if (firstProgramming)
                            {
                                DoUpdate();
                            }

                            do
                            {
                                System.Threading.Thread.Sleep(10);

                                if (passTimeout <= 0)
                                {
                                    throw new System.Exception("FD_Err_120: Time out, sensor stalled.");
                                }
                                passTimeout--;

                                RS232.GetBufferContent(out Temp);
                                // Until the match test has run, replies shorter than 13 characters
                                // are ignored and polling continues, so the block timeout also
                                // covers a slow first reply.
                                if (!matchFirst || Temp.Length >= 13)
                                {
                                    if (matchFirst)
                                    {
                                        // DoMatchTest throws on a mismatch. If it returns, block
                                        // one counts as acknowledged without any further letter.
                                        DoMatchTest(Temp);
                                        matchFirst = false;
                                        downloadDoneOk = true;
                                        SetOverallProgress(20);
                                        RS232.ClearBuffer();
                                        Temp = "";
                                    }
                                    else
                                    {
                                        // Each character of the reply is handled in turn, so
                                        // several letters in one read are all acted on.
                                        foreach (char item in Temp)
                                        {
                                            switch (item)
                                            {
                                                case 'e':
                                                    eraseFlashingDone = true;
                                                    RS232.ClearBuffer();
                                                    break;
                                                case 'd':
                                                    // 'd' reports the erase finished: the progress bar
                                                    // is reset, the block is acknowledged, and
                                                    // firstProgramming is set again so the next
                                                    // acknowledgement relabels the stage.
                                                    if (!eraseFlashingDone)
                                                    {
                                                        RS232.ClearBuffer();
                                                        SetProgressBar(0);
                                                        SetProgressMax(-1);
                                                        SetOverallProgress(40);
                                                        SetStatusText("Erased_Flashing");
                                                        DoEvents();
                                                        downloadDoneOk = true;
                                                        firstProgramming = true;
                                                    }
                                                    break;
                                                case 'r':
                                                    // 'r' acknowledges a RAM-code block. The first one
                                                    // after the start or after an erase shows
                                                    // "Download_RAM_Code" at 30 percent.
                                                    if (!eraseFlashingDone)
                                                    {
                                                        ProgressBarStep();
                                                        if (firstProgramming)
                                                        {
                                                            SetOverallProgress(30);
                                                            SetStatusText("Download_RAM_Code");
                                                            DoEvents();
                                                        }
                                                        downloadDoneOk = true;
                                                        firstProgramming = false;
                                                    }
                                                    RS232.ClearBuffer();
                                                    break;
                                                case 'b':
                                                    // 'b' acknowledges a program-data block. The status
                                                    // and 50 percent are refreshed on the first one and
                                                    // on every hundredth after it.
                                                    if (!eraseFlashingDone)
                                                    {
                                                        ProgressBarStep();
                                                        if (firstProgramming || totalCounter == 100)
                                                        {
                                                            SetOverallProgress(50);
                                                            SetStatusText("Download_Program_Data");
                                                            DoEvents();
                                                            totalCounter = 0;
                                                        }
                                                        downloadDoneOk = true;
                                                        firstProgramming = false;
                                                        totalCounter++;
                                                    }
                                                    RS232.ClearBuffer();
                                                    break;
                                                case 'a':
                                                    // The buffer is cleared first, then the whole block,
                                                    // checksum included, is sent again under the
                                                    // "Cable_Break" status.
                                                    RS232.ClearBuffer();
                                                    if (!eraseFlashingDone)
                                                    {
                                                        SetStatusText("Cable_Break");
                                                        DoEvents();
                                                        RS232.SendString(str, "");
                                                    }
                                                    break;
                                                // Unlike the other downloads, 'c' ends the run at
                                                // once with the success exception, and 'x' means a
                                                // checksum failure.
                                                case 'c':
                                                    SetProgressToMax();
                                                    SetOverallProgress(100);
                                                    DoEvents();
                                                    throw new System.Exception("FD_Err_124: Download successful, check sum ok.") ;//Download successful, Check sum ok.
                                                case 'x':
                                                    SetProgressToMax();
                                                    SetOverallProgress(100);
                                                    DoEvents();
                                                    throw new System.Exception("FD_Err_125: Download done, check sum failed.");//Download done, Check sum failed.
                                                default:
                                                    // After 'e', a single digit is the error code. 1, 6
                                                    // and 7 have messages, and any other digit gives
                                                    // FD_Err_199. For example, "e6" aborts with
                                                    // FD_Err_137.
                                                    if (eraseFlashingDone && item >= '0' && item < ':')
                                                    {
                                                        switch (item - '0')
                                                        {
                                                            case 1:
                                                                throw new System.Exception("FD_Err_111: Wrong Flash API Version.");
                                                            case 6:
                                                                throw new System.Exception("FD_Err_137: API Fail erase.");
                                                            case 7:
                                                                throw new System.Exception("FD_Err_140: API Fail program.");
                                                            default:
                                                                throw new System.Exception("FD_Err_199: Error " + (item - '0').ToString() + " occured.");//Unknown error has occured
                                                        }
                                                    }
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }
                            while (!downloadDoneOk);
                            // The acknowledged block is cleared before the next one collects
                            // bytes.
                            RS232.ClearBuffer();
                            str = "";
                        }
                    }
                    str += ((char)dataByte).ToString();
                    // This is a plain byte sum, turned into the two's-complement byte at the next
                    // flush.
                    checkSum += dataByte;
                    index++;
                }
            }
            catch (System.Exception ex)
            {
                // The port is closed on every exit, success included, and the exception is
                // rethrown.
                RS232.ClearBuffer();
                RS232.Close();
                DoEvents();
                throw (ex);
            }
        }

        /// <summary>
        /// Checks if the corret software version and generation is about to be downloaded to the device
        /// </summary>
        private void DoMatchTest(string txt)
        {
            // An empty string returns without any check. Download_R8C only calls this with 13 or
            // more characters, so indexes 0 to 12 exist.
            if (txt.Length != 0)
            {
                char[] ca = txt.ToCharArray();
                // Characters 0 to 2 are stored as the requested generation, parameter version and
                // software version, and characters 10 to 12 as the actual ones. Characters 3 to 9
                // are not read.
                ReqDeviceGeneration = (DeviceGenerationType)ca[0];
                ReqSysParVersion = (byte)ca[1];
                ReqSWVersion = (byte)ca[2];
                ActualDeviceGeneration = (DeviceGenerationType)ca[10];
                ActualSysParVersion = (byte)ca[11];
                ActualSWVersion = (byte)ca[12];

                // A 255 in an actual field accepts any requested value. Otherwise generation and
                // parameter version must match exactly.
                if ((ReqDeviceGeneration != ActualDeviceGeneration) && (ActualDeviceGeneration != (DeviceGenerationType)255))
                {
                    throw new System.Exception("FD_Err_103: Device generation does not match.");
                }
                if ((ReqSysParVersion != ActualSysParVersion) && (ActualSysParVersion != 255))
                {
                    throw new System.Exception("FD_Err_104: System paramter version does not match.");
                }
                // Software is refused only when the requested version is lower than the actual one
                // and AskUserForceDownload declines. Requested 20 against actual 23 calls
                // AskUserForceDownload(23, 20). An actual 255 accepts any version.
                if ((ReqSWVersion < ActualSWVersion) && (ActualSWVersion != 255) && !AskUserForceDownload(ActualSWVersion, ReqSWVersion))
                {
                    throw new System.Exception("FD_Err_105: Invalid software version.");
                }
                else
                {
                    // The version text divides the requested software version by ten, so 23 shows
                    // as "2.3". The generation goes through the enum, so a listed code shows its
                    // member name and any other code shows as a number.
                    string SysString = String.Format("DG:{0}  SW V:{1:0.0}  P V:{2} DL V:{3}", ActualDeviceGeneration, ReqSWVersion / 10f, ActualSysParVersion,ActualFW_Dwnl_Version);
                    SetVersionText(SysString);
                }
            }
        }
		#endregion
	}
}
