using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine is one global state: one test at a time.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

/// <summary>Plays a level through the example's command interpreter, with the Desktop and the
/// PlayerPrefs in a new temporary home folder.</summary>
public abstract class Play : IDisposable
{
	protected readonly StringWriter Screen = new StringWriter();
	protected readonly string Desktop;
	readonly string mHome = Directory.CreateTempSubdirectory().FullName;
	readonly Shell mShell;

	protected Play()
	{
		Environment.SetEnvironmentVariable( "HOME", mHome );
		Environment.SetEnvironmentVariable( "XDG_CONFIG_HOME", null );
		Desktop = Directory.CreateDirectory( Path.Combine( mHome, "Desktop" ) ).FullName;
		mShell = new Shell( Screen );
	}

	protected void Run( params string[] lines )
	{
		foreach( string line in lines )		mShell.Run( line );
	}

	protected static T Get< T >( string name ) { return GameObject.Find( name ).GetComponent< T >(); }

	public void Dispose() { Directory.Delete( mHome, true ); }
}
