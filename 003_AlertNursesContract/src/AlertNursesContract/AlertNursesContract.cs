/*
 * Defines a client and connector contract plus the XML data it exchanges. The connector takes byte
 * commands through Put, is started and stopped, and raises events for received data, errors,
 * start, stop and init. The client exposes two station numbers and its connector, and takes
 * commands through OnObtainData and exceptions through OnError. AlertNursesData serializes as a
 * RECORDS element with an integer Header attribute and RECORD children, each holding an integer
 * Identifier attribute and a text value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using AlertNursesContract.Data;
using AlertNursesContract.Data.Interface;
using DRAREREX.Misc;

namespace AlertNursesContract
{
	public interface IAlertNursesClient
	{
		int	ControlStation { get; }
		int	PoolStation { get; }

		IAlertNursesConnector Connector { get; }

		void OnObtainData(IAlertNursesCommand data);
		void OnError(Exception error);
	}

	public interface IAlertNursesConnector : IDisposable
	{
		bool	IsEmpty { get; }
		bool	IsConnected	{ get; }
		int		CommandInterval { get; set; }

		void Put(byte[] command);

		void Start();
		void Stop();

		event ContainingEventHandler<object>			OnDataReceived;
		event ContainingEventHandler<Exception>	OnError;
		event EventHandler								OnStarted;
		event EventHandler								OnStopped;
		event EventHandler								OnInit;
	}                        
}

namespace AlertNursesContract.Data
{
	[Serializable]
	[XmlRoot("RECORDS")]
	public class AlertNursesData : IAlertNursesCommand
	{
		/// <summary>
		/// Starts true, so a default-constructed instance stays empty until Header is assigned.
		/// </summary>
		private bool _isEmpty = true;
		[XmlIgnore]
		public bool IsEmpty
		{
			get { return _isEmpty; }
		}

		private int						_header;
		private List<AlertNursesDataRecord>	_alertNursesRecords;

		public AlertNursesData()
		{}
			
		/// <summary>
		/// For header "12", Header becomes 12, the records are appended and IsEmpty is false; for
		/// "abc", Convert throws, the message is traced, no records are added and IsEmpty stays
		/// true.
		/// </summary>
		public AlertNursesData(string header, IEnumerable<AlertNursesDataRecord> dataList)
		{
			try
			{
				Header = Convert.ToInt32(header);

				if (dataList != null)
					AlertNursesRecords.AddRange(dataList);

				_isEmpty = false;
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.Message);
				_isEmpty = true;
			}
		}

		[XmlAttribute("Header", DataType = "int")]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public int Header 
		{ 
			get
			{
				return _header;
			} 

			// Any assignment, even 0, clears the empty flag.
			set
			{
				_isEmpty = false;

				_header = value;
			}
		}

		[XmlElement("RECORD", typeof(AlertNursesDataRecord), IsNullable = true)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public List<AlertNursesDataRecord> AlertNursesRecords 
		{
			// The list is created lazily, so AddRange and callers need no null check, and setting
			// it to null gives a fresh list on the next read.
			get
			{
				if (_alertNursesRecords == null)
					_alertNursesRecords = new List<AlertNursesDataRecord>();

				return _alertNursesRecords;
			}

			set
			{
				_alertNursesRecords = value;
			}
		}

		/// <summary>
		/// Returns the first non-null record with a matching Identifier, or null if none matches.
		/// </summary>
		public AlertNursesDataRecord this[int identifier]
		{
			get
			{
				return AlertNursesRecords.Find(rec => rec != null && rec.Identifier == identifier);
			}
		}
	}


	[Serializable]
	[XmlType("RECORD")]
	public class AlertNursesDataRecord
	{
		private int _identifier;
		[XmlAttribute("Identifier", DataType = "int")]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public int Identifier
		{
			get { return _identifier; }

			set
			{
				_identifier = value;
			}
		}

		[XmlText(DataType = "string")]
		public string Value { get; set; }

		public AlertNursesDataRecord()
		{}

		/// <summary>
		/// A non-numeric identifier makes Convert throw here, and this constructor does not catch
		/// it.
		/// </summary>
		public AlertNursesDataRecord(string identifier, string value)
		{
			Identifier = Convert.ToInt32(identifier);
			Value = value;
		}
		public AlertNursesDataRecord(int identifier, string value)
		{
			Identifier = identifier;
			Value = value;
		}
	}
}
