using System.Collections;

// Counts the values added and lists them in ascending order, e.g. "3 x 100 cm"
public class MultiSortedList {

	private SortedList counts = new SortedList();

	public void Add(int value) {
		counts[value] = (counts.ContainsKey(value) ? (int) counts[value] : 0) + 1;
	}

	public string generateString(bool showCount, bool showSize) {
		string text = string.Empty;
		foreach (DictionaryEntry entry in counts) {
			if (showCount) {
				text += entry.Value + (showSize ? " x " : string.Empty);
			}
			if (showSize) {
				text += entry.Key + " cm";
			}
			text += "\n";
		}
		return text;
	}
}
