/*
 * Background workers feed compressed data-logger readings from a device connection into their
 * parent SIF object. Each worker first reads the sampling time once, asynchronously, and then
 * registers the sampling time and the compressed logger data for cyclic reading. It polls those
 * values until told to terminate, and hands each fresh data block to the parent's
 * decompressAndAddData together with the current sampling time in seconds. That time is refreshed
 * whenever a new sampling-time value arrives. The two classes run the same flow and differ only in
 * parent type and poll interval.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXRIRIO.BaseInterfacesAndTypes;
using IXRIRIO.IGfWPF;
using System.Windows.Controls;
using IXRIRIO.CoreObjects;
using IXRIRIO.PureBaseTools;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Threading;
using IXRIRIO.CommonWPFControls;
using IXRIRIO.CommunicationUtils;
using System.IO;//it has the Path class

namespace IXRIRIO.Trovis3730_SIF
{
	/// <summary>
	/// Worker for CDataLoggerSIF, polling the cyclic group every 2000 ms.
	/// </summary>
	internal class COnlineThread : IXRIRIO.PureBaseTools.CMyWorkerThread
	{
		private CDataLoggerSIF m_parentSif;
		private IClientConnection m_protocolAdapter;

		/// <summary>
		/// The parent's invokeObject goes to the base worker. The parent also supplies the SSP IDs,
		/// the conversion factor and the sink for decoded data.
		/// </summary>
		public COnlineThread(IClientConnection a_protocolAdapter, CDataLoggerSIF a_parentSif) : base(a_parentSif.invokeObject)
		{
			//parameter initialisation
			m_parentSif = a_parentSif;
			m_protocolAdapter = a_protocolAdapter;
		}
		protected override int workerMain()
		{
			try
			{
				// One GUID names the group for both the one-shot read and the cyclic registration,
				// so the final clearGroup targets the same ID.
				string strAsyncSamplingTimeGroupID = Guid.NewGuid().ToString();

				int	iSampleTimeMs;
				byte	byFail = 0;
				string	strRawValue = "";

				CReadWriteParameter rwparam = new CReadWriteParameter { id = m_parentSif.samplingTimeSSPID };
				m_protocolAdapter.readGroupAsync(strAsyncSamplingTimeGroupID, new CReadWriteParameter[] { rwparam });
				// Blocks until the async read stamps the parameter or the thread is told to stop;
				// either way the group is cleared below.
				while (rwparam.timeStamp == 0 && m_bTerminate == false)
				{
					System.Threading.Thread.Sleep(20);
				}
				m_protocolAdapter.clearGroup(strAsyncSamplingTimeGroupID);
				// On a read error the sample time stays 0 s until a cyclic sampling-time value
				// replaces it.
				if (rwparam.errorEnum != RWParameterErrorEnum.SCE_RW_OK)
				{
					byFail = 1;
				}
				strRawValue = rwparam.data;

				double fSampleTimeSec = 0;
				if (byFail == 0)
				{
					CMathHelper.tryParseInt(strRawValue, out iSampleTimeMs);
					// The raw integer is scaled by the parent's factor; for example, 500 with a
					// factor of 0.001 gives 0.5 s.
					fSampleTimeSec = iSampleTimeMs * m_parentSif.samplingTimeConversion;
				}
				//parameter initializations
				int iMillisecondsBackgroundThreadSleepTime = 2000;
				// The order matters because the sampling time is listed first. When both values
				// arrive in one pass, the new sampling time is applied before that pass's data
				// block is decompressed.
				List<CReadWriteParameter> listOfSSPs = new List<CReadWriteParameter>(2);
				listOfSSPs.Add(new CReadWriteParameter { id = m_parentSif.samplingTimeSSPID });
				listOfSSPs.Add(new CReadWriteParameter { id = m_parentSif.kompDataLoggerSSPID });
				//register the SSP identifiers for cyclic read access
				m_protocolAdapter.readGroupCyclicRegister(strAsyncSamplingTimeGroupID, listOfSSPs);
				while (m_bTerminate == false)
				{
					string[] SSPids = null;
					string[] SSPvalues = null;
					byte[] SSPerrors = null;
					try
					{
						List<string> strReadSSPids = new List<string>();
						List<string> strReadSSPvalues = new List<string>();
						foreach (CReadWriteParameter s in listOfSSPs)
						{
							// Only values stamped since the last pass and read without error are
							// taken. Resetting timeStamp to 0 marks each one as consumed, so it is
							// handed on only once.
							if (s.timeStamp != 0 && s.errorEnum == RWParameterErrorEnum.SCE_RW_OK)
							{
								strReadSSPids.Add(s.id);
								strReadSSPvalues.Add(s.data);
								s.timeStamp = 0;
							}
						}

						SSPids = strReadSSPids.ToArray();
						SSPvalues = strReadSSPvalues.ToArray();
						SSPerrors = new byte[SSPvalues.Length];
					}
					catch (CGetLastErrorException)
					{
						// The pass is retried after a fixed 1 s wait instead of the regular poll
						// interval.
						System.Threading.Thread.Sleep(1000);
						continue;
					}
					for (int i = 0; i < SSPids.Length; i++)
					{
						if ((SSPerrors[i] & Result.ERROR) == 0)
						{
							if (SSPids[i] == m_parentSif.kompDataLoggerSSPID)
							{
								m_parentSif.decompressAndAddData(SSPvalues[i], fSampleTimeSec);
							}
							if (SSPids[i] == m_parentSif.samplingTimeSSPID)
							{
								CMathHelper.tryParseInt(SSPvalues[i], out iSampleTimeMs);
								fSampleTimeSec = iSampleTimeMs * m_parentSif.samplingTimeConversion;
							}
						}
					}

					base.sleep(iMillisecondsBackgroundThreadSleepTime);
				}
				// Failures during cleanup are ignored, so a normal stop still returns 0.
				try
				{
					m_protocolAdapter.clearGroup(strAsyncSamplingTimeGroupID);
				}
				catch (Exception)
				{
				}
			}
			catch (Exception)
			{
				// Any exception ends the worker with result 1 instead of the normal 0.
				return 1;
			}
			return 0;
		}
	}

	/// <summary>
	/// Same flow as COnlineThread, but for CPressureDataLoggerSIF and polling every 1000 ms instead
	/// of 2000 ms.
	/// </summary>
	internal class CPressureOnlineThread : IXRIRIO.PureBaseTools.CMyWorkerThread
	{
		private CPressureDataLoggerSIF m_parentSif;
		private IClientConnection m_protocolAdapter;

		public CPressureOnlineThread(IClientConnection a_protocolAdapter, CPressureDataLoggerSIF a_parentSif)
			: base(a_parentSif.invokeObject)
		{
			//parameter initialisation
			m_parentSif = a_parentSif;
			m_protocolAdapter = a_protocolAdapter;
		}
		protected override int workerMain()
		{
			try
			{
				string strAsyncSamplingTimeGroupID = Guid.NewGuid().ToString();

				int iSampleTimeMs;
				byte byFail = 0;
				string strRawValue = "";
				CReadWriteParameter rwparam = new CReadWriteParameter { id = m_parentSif.samplingTimeSSPID };
				m_protocolAdapter.readGroupAsync(strAsyncSamplingTimeGroupID, new CReadWriteParameter[] { rwparam });
				// Blocks until the async read stamps the parameter or the thread is told to stop.
				while (rwparam.timeStamp == 0 && m_bTerminate == false)
				{
					System.Threading.Thread.Sleep(20);
				}
				m_protocolAdapter.clearGroup(strAsyncSamplingTimeGroupID);
				if (rwparam.errorEnum != RWParameterErrorEnum.SCE_RW_OK)
				{
					byFail = 1;
				}
				strRawValue = rwparam.data;

				double fSampleTimeSec = 0;
				if (byFail == 0)
				{
					CMathHelper.tryParseInt(strRawValue, out iSampleTimeMs);
					fSampleTimeSec = iSampleTimeMs * m_parentSif.samplingTimeConversion;
				}
				//parameter initializations
				int iMillisecondsBackgroundThreadSleepTime = 1000;
				List<CReadWriteParameter> listOfSSPs = new List<CReadWriteParameter>(2);
				listOfSSPs.Add(new CReadWriteParameter { id = m_parentSif.samplingTimeSSPID });
				listOfSSPs.Add(new CReadWriteParameter { id = m_parentSif.kompDataLoggerSSPID });
				//register the SSP identifiers for cyclic read access
				m_protocolAdapter.readGroupCyclicRegister(strAsyncSamplingTimeGroupID, listOfSSPs);
				while (m_bTerminate == false)
				{
					string[] SSPids = null;
					string[] SSPvalues = null;
					byte[] SSPerrors = null;
					try
					{
						List<string> strReadSSPids = new List<string>();
						List<string> strReadSSPvalues = new List<string>();
						foreach (CReadWriteParameter s in listOfSSPs)
						{
							if (s.timeStamp != 0 && s.errorEnum == RWParameterErrorEnum.SCE_RW_OK)
							{
								strReadSSPids.Add(s.id);
								strReadSSPvalues.Add(s.data);
								s.timeStamp = 0;
							}
						}

						SSPids = strReadSSPids.ToArray();
						SSPvalues = strReadSSPvalues.ToArray();
						SSPerrors = new byte[SSPvalues.Length];
					}
					catch (CGetLastErrorException)
					{
						System.Threading.Thread.Sleep(1000);
						continue;
					}
					for (int i = 0; i < SSPids.Length; i++)
					{
						if ((SSPerrors[i] & Result.ERROR) == 0)
						{
							if (SSPids[i] == m_parentSif.kompDataLoggerSSPID)
							{
								m_parentSif.decompressAndAddData(SSPvalues[i], fSampleTimeSec);
							}
							if (SSPids[i] == m_parentSif.samplingTimeSSPID)
							{
								CMathHelper.tryParseInt(SSPvalues[i], out iSampleTimeMs);
								fSampleTimeSec = iSampleTimeMs * m_parentSif.samplingTimeConversion;
							}
						}
					}

					base.sleep(iMillisecondsBackgroundThreadSleepTime);
				}
				try
				{
					m_protocolAdapter.clearGroup(strAsyncSamplingTimeGroupID);
				}
				catch (Exception)
				{
				}
			}
			catch (Exception)
			{
				// Any exception, including one from the initial sampling-time read, ends this
				// worker with result 1.
				return 1;
			}
			return 0;
		}
	}
}
