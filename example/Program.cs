// The start: loads the level named on the command line (Menu by default), then reads one command
// a line from standard input until quit or the end of input. See README.md for the commands.
using System;

Shell shell = new Shell( Console.Out );
shell.Start( args.Length > 0 ? args[ 0 ] : "Menu" );
string line;
while( ( line = Console.ReadLine() ) != null && shell.Run( line ) ) {}
