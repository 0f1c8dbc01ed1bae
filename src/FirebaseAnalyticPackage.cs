using System.Collections.Generic;

// An analytics event (or a set of user properties) and its key/value parameters, for FirebaseManager to log.
public class FirebaseAnalyticPackage {
	public class Container {
		public string key;
		public string value;
	}

	private string packageName;
	private List<Container> containers = new List<Container>();

	public FirebaseAnalyticPackage() {
	}

	public FirebaseAnalyticPackage(string _packageName) {
		packageName = _packageName;
	}

	public string PackageName {
		get { return packageName; }
	}

	public List<Container> Contianers {
		get { return containers; }
	}

	public int containersCount {
		get { return containers.Count; }
	}

	public void SetPackageName(string _packageName) {
		packageName = _packageName;
	}

	public void AddContainer(string _key, string _value) {
		containers.Add(new Container { key = _key, value = _value });
	}

	// Drops the name and the parameters, so the package can be filled again.
	public void ClearPackage() {
		packageName = null;
		containers.Clear();
	}
}
