/// <summary>
/// Immutable connection target: an ip and port, with an optional room id and password, set through
/// one of three constructors and read through getters.
/// </summary>
public class ConnectionData {
	string ip;
	int port;
	int room_id;

	/// <summary>
	/// The two constructors without a password argument keep "-" here; the two-argument constructor
	/// also leaves room_id at 0.
	/// </summary>
	string password = "-";

	public ConnectionData(string ip, int port){
		this.ip = ip;
		this.port = port;
	}
	
	public ConnectionData(string ip, int port, int room_id){
		this.ip = ip;
		this.port = port;
		this.room_id = room_id;
	}

	public ConnectionData(string ip, int port, int room_id, string password){
		this.ip = ip;
		this.port = port;
		this.room_id = room_id;
		this.password = password;
	}
	
	public string IP {
		get { return this.ip; }
	}

	public int Port {
		get { return this.port; }
	}

	public int RoomID {
		get { return this.room_id; }
	}

	public string Password {
		get { return this.password; }
	}
	
}
