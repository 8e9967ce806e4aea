/// <summary>
/// Holds a pair of XModule references, optionally with one Element for each, fixed at construction;
/// the getters return the stored values as given.
/// </summary>
public class CollissionPair {
    private XModule xmodule1;
    private Element element1;

    private XModule xmodule2;
    private Element element2;

    /// <summary>
    /// The elements are never assigned here, so getElement1 and getElement2 return null for pairs
    /// built with this constructor.
    /// </summary>
    public CollissionPair(XModule xmodule1, XModule xmodule2) {
        this.xmodule1 = xmodule1;
        this.xmodule2 = xmodule2;
    }

    public CollissionPair(XModule xmodule1, Element element1, XModule xmodule2, Element element2) {
        this.xmodule1 = xmodule1;
        this.element1 = element1;
        this.xmodule2 = xmodule2;
        this.element2 = element2;
    }

    public Element getElement1() {
        return element1;
    }

    public Element getElement2() {
        return element2;
    }

    public XModule getXModule1() {
		return xmodule1;
	}

	public XModule getXModule2() {
		return xmodule2;
	}

	public override string ToString() {
		// Gives an empty string rather than any description of the pair.
		return string.Empty;
    }
}
