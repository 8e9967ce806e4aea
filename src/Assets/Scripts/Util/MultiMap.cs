using System.Collections;

// A key with many values, the keys in the order they were added
public class MultiMap {

	private ArrayList keys = new ArrayList();
	private Hashtable values = new Hashtable();

	public void Add(object key, object value) {
		if (!values.ContainsKey(key)) {
			keys.Add(key);
			values[key] = new ArrayList();
		}
		((ArrayList) values[key]).Add(value);
	}

	// a key with no value left is dropped
	public void Remove(object key, object value) {
		ArrayList list = GetValues(key);
		list.Remove(value);
		if (list.Count == 0) {
			keys.Remove(key);
			values.Remove(key);
		}
	}

	public ICollection GetKeys() {
		return new ArrayList(keys);
	}

	public ArrayList GetValues(object key) {
		return values.ContainsKey(key) ? (ArrayList) values[key] : new ArrayList();
	}

	public void Clear() {
		keys.Clear();
		values.Clear();
	}
}
