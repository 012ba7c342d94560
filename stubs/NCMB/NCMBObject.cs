// Stand-in for NCMB.NCMBObject: one row of a class of the backend, its fields, Increment and SaveAsync
// (a new object is inserted with objectId/createDate/updateDate, a found one updates its stored row;
// the dates are the server clock's, StandInPlayer.ServerTime when a test sets it).
using System;
using System.Collections.Generic;
using System.Linq;

namespace NCMB
{
	public class NCMBObject
	{
		internal readonly string className;
		internal string objectId;
		readonly Dictionary<string, object> fields = new Dictionary<string, object>();
		// 保存待ちの変更: 代入した列と、加算した列 (保存先の値に加える)
		readonly HashSet<string> setKeys = new HashSet<string>();
		readonly Dictionary<string, long> increments = new Dictionary<string, long>();

		public DateTime? UpdateDate { get; private set; }

		public NCMBObject(string _className)
		{
			className = _className;
		}

		// 検索で見つかった行から作る
		internal NCMBObject(string _className, Dictionary<string, object> _row) : this(_className)
		{
			Load(_row);
		}

		void Load(Dictionary<string, object> _row)
		{
			fields.Clear();
			foreach (var pair in _row)
			{
				if (pair.Key == NCMBStore.OBJECT_ID) objectId = (string)pair.Value;
				else if (pair.Key == NCMBStore.UPDATE_DATE) UpdateDate = (DateTime)pair.Value;
				else if (pair.Key != NCMBStore.CREATE_DATE) fields[pair.Key] = NCMBStore.Normalize(pair.Value);
			}
		}

		public object this[string _key]
		{
			get { return fields[_key]; }
			set
			{
				fields[_key] = value;
				setKeys.Add(_key);
				increments.Remove(_key);
			}
		}

		public bool ContainsKey(string _key)
		{
			return fields.ContainsKey(_key);
		}

		/// Adds to a number field now; the save adds the amount to the stored value (a field set since the last save is saved as set).
		public void Increment(string _key, long _amount)
		{
			fields[_key] = Add(fields.TryGetValue(_key, out object v) ? v : null, _amount);
			if (!setKeys.Contains(_key)) increments[_key] = (increments.TryGetValue(_key, out long a) ? a : 0) + _amount;
		}

		static object Add(object _v, long _amount)
		{
			if (_v is float || _v is double) return Convert.ToDouble(_v) + _amount;
			return Convert.ToInt64(_v) + _amount;
		}

		//--------------------------------------------------------------
		// 保存
		//--------------------------------------------------------------

		public void SaveAsync(Action<NCMBException> _callback)
		{
			NCMBStore.Request(() =>
			{
				List<Dictionary<string, object>> rows = NCMBStore.Rows(className);
				DateTime now = UnityEngine.StandInPlayer.ServerTime ?? DateTime.UtcNow;
				Dictionary<string, object> row;
				if (objectId == null)
				{
					row = new Dictionary<string, object> { { NCMBStore.OBJECT_ID, NCMBStore.NewObjectId() }, { NCMBStore.CREATE_DATE, now } };
					foreach (var pair in fields) row[pair.Key] = NCMBStore.Normalize(pair.Value);
					rows.Add(row);
				}
				else
				{
					row = rows.FirstOrDefault(r => Equals(r.GetValueOrDefault(NCMBStore.OBJECT_ID), objectId));
					if (row == null)
					{
						var e = new NCMBException("No " + className + " object with the objectId " + objectId);
						return () => _callback(e);
					}
					foreach (string key in setKeys) row[key] = NCMBStore.Normalize(fields[key]);
					foreach (var pair in increments) row[pair.Key] = Add(row.GetValueOrDefault(pair.Key), pair.Value);
				}
				row[NCMBStore.UPDATE_DATE] = now;
				NCMBStore.Write();
				setKeys.Clear();
				increments.Clear();
				Load(row);
				return () => _callback(null);
			}, _callback);
		}
	}
}
