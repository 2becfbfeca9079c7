// A console player that does the Unity host's part: it builds the quiz scene, sends Start and
// Update, and turns each typed line into one frame's clicks or keys.
using System;
using System.Linq;
using PrilaTra;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
    // The scene: every component the manager reads, blank art named after its field, and a
    // placeholder catalog of one car for each three names of incorrectAnswers.
    public static CarsCatalogManager BuildScene(out Quit quit)
    {
        var manager = new CarsCatalogManager();
        // Public fields are filled by their type: art gets a blank named object, component arrays
        // get fresh elements, and single components get a new instance. Fields of any other type
        // keep what the manager gave them, such as incorrectAnswers.
        foreach (var field in typeof(CarsCatalogManager).GetFields())
        {
            var type = field.FieldType;
            if (type == typeof(Sprite) || type == typeof(AudioClip))
            {
                // Each blank sprite or clip is named after its field, so the console shows which
                // asset the manager chose, e.g. "unlitAmber".
                var art = (UnityEngine.Object)Activator.CreateInstance(type);
                art.name = field.Name;
                field.SetValue(manager, art);
            }
            else if (type.IsArray && type.GetElementType().IsSubclassOf(typeof(Component)))
            {
                // Arrays whose names start with "carBtn" get four elements, one per answer button,
                // because Show reads indices 0 to 3 of carBtnTxts and carBtnImgs. Every other
                // component array, such as a light row, gets one element.
                var parts = Array.CreateInstance(type.GetElementType(), field.Name.StartsWith("carBtn") ? 4 : 1);
                for (int i = 0; i < parts.Length; i++)
                {
                    parts.SetValue(Activator.CreateInstance(type.GetElementType()), i);
                }
                field.SetValue(manager, parts);
            }
            else if (type.IsSubclassOf(typeof(Component)) && type != typeof(Transform))
            {
                field.SetValue(manager, Activator.CreateInstance(type));
            }
        }

        // Integer division keeps whole sets of three wrong names per car. For example, 91 names
        // give 30 cars, and the last name goes unused.
        int cars = manager.incorrectAnswers.Length / 3;
        // Placeholder names run from "Car 1" to "Car n", so the right answer can be spotted in the
        // output.
        manager.correctAnswers = Enumerable.Range(1, cars).Select(i => "Car " + i).ToArray();
        manager.carImg = manager.correctAnswers.Select(name => new Sprite { name = name + " picture" }).ToArray();
        // All entries start at zero.
        manager.correctAnswerIndex = new int[cars];

        // Before Start runs, the instructions image and every light are set to their idle sprites.
        manager.carImgHolder.sprite = manager.quizInstructions;
        foreach (var light in manager.preStageAmberLights.Concat(manager.stageAmberLights).Concat(manager.amberLights01)
                     .Concat(manager.amberLights02).Concat(manager.amberLights03))
        {
            light.sprite = manager.unlitAmber;
        }
        manager.greenLights[0].sprite = manager.unlitGreen;
        manager.redLights[0].sprite = manager.unlitRed;

        // Quit is not a manager field, so it is built here and handed back through the out
        // parameter.
        quit = new Quit();
        return manager;
    }

    public static void Main()
    {
        var manager = BuildScene(out var quit);
        bool quitting = false;
        // Application.Quit raises this event, and the flag stops the loop before the next line is
        // read.
        Application.quitting += () => quitting = true;

        manager.SendMessage("Start");
        Console.WriteLine("Commands, one a line, each a frame: start, 1 to 4 (answers), next, again, esc; an empty line presses nothing.");
        string line;
        // The loop also ends when input runs out.
        while (!quitting && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // The key is set again on every line, so "esc" holds escape for that frame only.
            Input.heldKey = line == "esc" ? "escape" : null;
            // Only "start" is gated on the start button being visible. The other commands call the
            // manager whatever the screen shows.
            if (line == "start" && manager.startBtn.gameObject.activeSelf) manager.StartQuiz();
            else if (line is "1" or "2" or "3" or "4") manager.CheckAnswer(int.Parse(line) - 1);
            else if (line == "next") manager.PlayNextQuiz();
            else if (line == "again") manager.PlayAgain();

            // Update runs after the command. Quit's Update then reads the key held for this frame.
            manager.SendMessage("Update");
            quit.SendMessage("Update");
            Show(manager);
        }
    }

    static void Show(CarsCatalogManager m)
    {
        // The ?. operator covers an image whose sprite is null.
        Console.WriteLine("-- image: " + m.carImgHolder.sprite?.name);
        for (int i = 0; i < 4; i++)
        {
            Console.WriteLine($"   [{i + 1}] {m.carBtnTxts[i].text} ({m.carBtnImgs[i].sprite?.name})");
        }
        Console.WriteLine($"   question {m.quizIntReadout.text} | correct {m.correctCountReadout.text} | reaction {m.reactionTimeReadout.text}"
            + $" | average {m.avgReactTimeReadout.text} | timer {m.questionTimerReadout.text} | rpm {m.rpmReadout.text} (dial {m.rpmDial.fillAmount:f2})");
        Console.WriteLine($"   lights: pre-stage {m.preStageAmberLights[0].sprite?.name}, stage {m.stageAmberLights[0].sprite?.name},"
            + $" amber {m.amberLights01[0].sprite?.name} {m.amberLights02[0].sprite?.name} {m.amberLights03[0].sprite?.name},"
            + $" green {m.greenLights[0].sprite?.name}, red {m.redLights[0].sprite?.name}");
        Console.WriteLine(m.startBtn.gameObject.activeSelf ? "   button: " + m.startBtnTxt.text : "   button: hidden");
        if (m.finalScoreBG.gameObject.activeSelf) Console.WriteLine("   final score: " + m.finalScoreReadout.text);
        Console.WriteLine("   sound: " + m.audioSource.clip?.name);
    }
}
