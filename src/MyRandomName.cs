using System;
using System.Collections.Generic;

public enum Sex
{
    Male,
    Female
}

/// <summary>
/// Makes rider names from the "names" text: a "[male]", a "[female]" and a "[last]" section,
/// one name a line.
/// </summary>
public class MyRandomName
{
    private Random random;
    private Dictionary<string, List<string>> names = new Dictionary<string, List<string>>();

    public MyRandomName(Random random)
    {
        this.random = random;

        List<string> section = null;
        foreach (string raw in WindGameManager.GetRandomNameAsset().Split('\n'))
        {
            string line = raw.Trim();
            if (line.StartsWith("["))
            {
                section = new List<string>();
                names[line.Trim('[', ']')] = section;
            }
            else if (line.Length > 0 && section != null)
            {
                section.Add(line);
            }
        }
    }

    /// <summary>
    /// A first name of that sex, then `middle` more first names (as initials such as "J." when
    /// isInitial), then a last name.
    /// </summary>
    public string Generate(Sex sex, int middle, bool isInitial)
    {
        List<string> firstNames = names[sex == Sex.Male ? "male" : "female"];
        List<string> parts = new List<string> { Pick(firstNames) };
        for (int i = 0; i < middle; i++)
        {
            string name = Pick(firstNames);
            parts.Add(isInitial ? name[0] + "." : name);
        }
        parts.Add(Pick(names["last"]));
        return string.Join(" ", parts);
    }

    private string Pick(List<string> list)
    {
        return list[random.Next(list.Count)];
    }
}
