// The host program: boots the game, shows the main menu, then runs the typed commands of standard input, one a line.
Host.Boot();
System.Console.WriteLine(Host.Run("show"));
for (string line; (line = System.Console.ReadLine()) != null;)
{
	if (line.Trim() == "") continue;
	System.Console.WriteLine(Host.Run(line));
	if (line.Trim() == "quit") return;
}
System.Console.WriteLine(Host.Run("quit"));
