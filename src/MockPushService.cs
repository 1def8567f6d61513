using UnityEngine;
using Services.Push;

public class MockPushService : MonoBehaviour, IPushService
{	
	public void SetTag(string name, int value)
	{
        print( string.Format( "SetTag, name={0}, value={1}", name, value ) );
	}
}
