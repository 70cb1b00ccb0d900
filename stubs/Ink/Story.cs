// A stand-in for inkle's ink runtime, which no NuGet feed here serves: Story hands each call on to the
// npm package inkjs, run by node, one command a line, and mirrors the story's state that node answers.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.Json;

namespace Ink.Runtime {
    public class Choice {
        public string text;
        public int index;
    }

    public class Story {
        const string Script = """
            const { Story } = require('inkjs');
            let story;
            const answer = text => console.log(JSON.stringify({ text, canContinue: story.canContinue,
                tags: story.currentTags || [], choices: story.currentChoices.map(c => c.text) }));
            require('readline').createInterface({ input: process.stdin }).on('line', line => {
                try {
                    if (!story) { story = new Story(line); answer(null); }
                    else if (line == 'continue') answer(story.Continue());
                    else { story.ChooseChoiceIndex(+line.split(' ')[1]); answer(null); }
                } catch (e) { console.log(JSON.stringify({ error: String(e) })); }
            });
            """;

        private readonly Process node;
        public bool canContinue;
        public List<string> currentTags = new List<string>();
        public List<Choice> currentChoices = new List<Choice>();

        public Story(string json) {
            node = Process.Start(new ProcessStartInfo("node", ["-e", Script]) { RedirectStandardInput = true, RedirectStandardOutput = true });
            Send(json.Replace('\n', ' ').Replace('\r', ' '));
        }

        public string Continue() => Send("continue");

        public void ChooseChoiceIndex(int index) => Send("choose " + index);

        private string Send(string line) {
            node.StandardInput.WriteLine(line);
            JsonElement state = JsonDocument.Parse(node.StandardOutput.ReadLine()).RootElement;
            if (state.TryGetProperty("error", out JsonElement error))
                throw new Exception(error.GetString());
            canContinue = state.GetProperty("canContinue").GetBoolean();
            currentTags = state.GetProperty("tags").Deserialize<List<string>>();
            currentChoices = state.GetProperty("choices").Deserialize<List<string>>()
                .Select((text, index) => new Choice { text = text, index = index }).ToList();
            return state.GetProperty("text").GetString();
        }
    }
}
