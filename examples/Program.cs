using System;
using System.IO;
using System.Linq;
using System.Threading;
using Cylerel.Http;
using Cylerel.Office.Extention.WordReplace;

class Example
{
    static int Main(string[] args)
    {
        switch (args.FirstOrDefault())
        {
            case "word" when args.Length == 3:
                // fills tags and swaps pictures in the .docx (changed in place) from the JSON rules
                Console.WriteLine(WordRep.DocRead(args[1], File.ReadAllText(args[2])));
                return 0;
            case "post" when args.Length == 3:
                Post.PostSyc(args[1], File.ReadAllBytes(args[2]), "post.log", "Example/1.0", "http://example/");
                Thread.Sleep(3000); // PostSyc posts in the background
                return 0;
        }
        Console.WriteLine("usage: Example word <file.docx> <rules.json> | post <url> <file>");
        return 1;
    }
}
