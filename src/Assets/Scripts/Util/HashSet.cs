using System.Collections;

// A set of keys (Vector3 positions, XModule IDs) as used by ColumnUtil and FootUtil
public class HashSet {

	private Hashtable items = new Hashtable();

	public void add(object item) {
		items[item] = true;
	}

	public bool contains(object item) {
		return items.ContainsKey(item);
	}

	public void clear() {
		items.Clear();
	}
}
