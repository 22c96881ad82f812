// The example host: loads MainMenu, then plays one action a line from standard input.
Host.Start();
for (string line; (line = System.Console.ReadLine()) != null;)
    Host.Do(line);
Host.Show();
