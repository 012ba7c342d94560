// Stand-in for NCMB.NCMBQuery<T>: a search of the stored rows of one class with the constraints and
// orderings NiftyNetwork uses, Limit, FindAsync and CountAsync (the count of every matching row).
using System;
using System.Collections.Generic;
using System.Linq;

namespace NCMB
{
	public class NCMBQuery<T> where T : NCMBObject
	{
		const string EQUAL = "=", NOT_EQUAL = "!=", LESS = "<", GREATER = ">", GREATER_EQUAL = ">=", IN = "in", NOT_IN = "nin", NEAR = "near";

		readonly string className;
		// 列 -> (条件 -> 値)。WhereEqualTo はその列の他の条件を置き換え、同じ条件は後のものが残る
		readonly Dictionary<string, Dictionary<string, object>> where = new Dictionary<string, Dictionary<string, object>>();
		readonly List<(string key, bool descending)> orders = new List<(string, bool)>();

		// 取得件数 (既定は100件)
		public int Limit { get; set; } = 100;

		public NCMBQuery(string _className)
		{
			className = _className;
		}

		//--------------------------------------------------------------
		// 条件
		//--------------------------------------------------------------

		public void WhereEqualTo(string _key, object _value)
		{
			where[_key] = new Dictionary<string, object> { { EQUAL, NCMBStore.Normalize(_value) } };
		}

		public void WhereNotEqualTo(string _key, object _value) { AddWhere(_key, NOT_EQUAL, _value); }
		public void WhereLessThan(string _key, object _value) { AddWhere(_key, LESS, _value); }
		public void WhereGreaterThan(string _key, object _value) { AddWhere(_key, GREATER, _value); }
		public void WhereGreaterThanOrEqualTo(string _key, object _value) { AddWhere(_key, GREATER_EQUAL, _value); }
		public void WhereContainedIn(string _key, System.Collections.IEnumerable _values) { AddWhere(_key, IN, _values); }
		public void WhereNotContainedIn(string _key, System.Collections.IEnumerable _values) { AddWhere(_key, NOT_IN, _values); }

		/// Only rows with a geo point in the field, nearest first.
		public void WhereNearGeoPoint(string _key, NCMBGeoPoint _point) { AddWhere(_key, NEAR, _point); }

		void AddWhere(string _key, string _op, object _value)
		{
			if (!where.TryGetValue(_key, out var c) || c.ContainsKey(EQUAL))
			{
				c = new Dictionary<string, object>();
				where[_key] = c;
			}
			c[_op] = NCMBStore.Normalize(_value);
		}

		//--------------------------------------------------------------
		// 並び順
		//--------------------------------------------------------------

		public void OrderByDescending(string _key)
		{
			orders.Clear();
			orders.Add((_key, true));
		}

		public void AddAscendingOrder(string _key)
		{
			orders.Add((_key, false));
		}

		//--------------------------------------------------------------
		// 検索
		//--------------------------------------------------------------

		public void FindAsync(Action<List<T>, NCMBException> _callback)
		{
			// Unlike the real NCMBQuery, which sends the query to the backend over the network,
			// this stub searches NCMBStore's in-process rows when the call is made and only delays
			// the callback to a later frame. With no network it answers with an empty list and the
			// error.
			NCMBStore.Request(() =>
			{
				List<T> list = Search().Take(Limit).Select(r => (T)new NCMBObject(className, r)).ToList();
				return () => _callback(list, null);
			}, e => _callback(new List<T>(), e));
		}

		public void CountAsync(Action<int, NCMBException> _callback)
		{
			NCMBStore.Request(() =>
			{
				int count = Search().Count();
				return () => _callback(count, null);
			}, e => _callback(0, e));
		}

		IEnumerable<Dictionary<string, object>> Search()
		{
			var near = where.Where(w => w.Value.ContainsKey(NEAR)).Select(w => (key: w.Key, point: (NCMBGeoPoint)w.Value[NEAR])).FirstOrDefault();
			var comparer = Comparer<Dictionary<string, object>>.Create((a, b) =>
			{
				int c = near.point == null ? 0 : Distance(a[near.key], near.point).CompareTo(Distance(b[near.key], near.point));
				foreach (var o in orders)
				{
					if (c != 0) break;
					c = NCMBStore.Compare(a.GetValueOrDefault(o.key), b.GetValueOrDefault(o.key)) * (o.descending ? -1 : 1);
				}
				return c;
			});
			return NCMBStore.Rows(className).Where(Matches).OrderBy(r => r, comparer).ToList();
		}

		bool Matches(Dictionary<string, object> _row)
		{
			foreach (var w in where)
			{
				bool has = _row.TryGetValue(w.Key, out object v);
				foreach (var c in w.Value)
				{
					bool ok;
					switch (c.Key)
					{
						case EQUAL: ok = has && NCMBStore.Compare(v, c.Value) == 0; break;
						case NOT_EQUAL: ok = !has || NCMBStore.Compare(v, c.Value) != 0; break;
						case LESS: ok = NCMBStore.SameType(v, c.Value) && NCMBStore.Compare(v, c.Value) < 0; break;
						case GREATER: ok = NCMBStore.SameType(v, c.Value) && NCMBStore.Compare(v, c.Value) > 0; break;
						case GREATER_EQUAL: ok = NCMBStore.SameType(v, c.Value) && NCMBStore.Compare(v, c.Value) >= 0; break;
						case IN: ok = has && ((List<object>)c.Value).Any(x => NCMBStore.Compare(v, x) == 0); break;
						case NOT_IN: ok = !has || !((List<object>)c.Value).Any(x => NCMBStore.Compare(v, x) == 0); break;
						default: ok = v is NCMBGeoPoint; break;
					}
					if (!ok) return false;
				}
			}
			return true;
		}

		// 球面上の距離 (ラジアン)
		static double Distance(object _v, NCMBGeoPoint _p)
		{
			var g = (NCMBGeoPoint)_v;
			const double rad = Math.PI / 180;
			double dLat = Math.Sin((g.Latitude - _p.Latitude) * rad / 2), dLon = Math.Sin((g.Longitude - _p.Longitude) * rad / 2);
			double h = dLat * dLat + Math.Cos(g.Latitude * rad) * Math.Cos(_p.Latitude * rad) * dLon * dLon;
			return 2 * Math.Asin(Math.Min(1, Math.Sqrt(h)));
		}
	}
}
