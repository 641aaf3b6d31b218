/*
 * On start, takes the database root and writes one fixed user record under users/<userId>. The
 * record is a User object of username and email, serialized to JSON.
 */
using Firebase;
using Firebase.Database;
using UnityEngine;

public class FirebaseDatabaseHandler : MonoBehaviour
{
	private DatabaseReference _mDatabaseRef;
	// Start is called before the first frame update
	void Start()
	{
        _mDatabaseRef = FirebaseDatabase.DefaultInstance.RootReference;
        writeNewUser("demouser", "Demo Player", "player@example.com");
	}
	private void writeNewUser(string userId, string name, string email)
	{
        User user = new User(name, email);
		string json = JsonUtility.ToJson(user);

       // SetRawJsonValueAsync replaces whatever is stored at this child with the new JSON.
       _mDatabaseRef.Child("users").Child(userId).SetRawJsonValueAsync(json);
		
	}

    public class User {

        public string username;
        public string email;
    
        public User()
        {
        }

        public User(string username, string email)
        {
            this.username = username;
            this.email = email;
        }
    }
}
