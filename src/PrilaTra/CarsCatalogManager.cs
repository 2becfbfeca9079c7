/*
 * Runs a timed multiple-choice quiz in which the player names a pictured car, with the start of
 * each question staged as a drag-race light sequence. StartQuiz launches the LightUpXmasTree
 * coroutine, which lights the lamp stages one after another and then calls LoadNextCar.
 * LoadNextCar puts one correct and three wrong names on four buttons and starts the timer.
 * CheckAnswer takes the chosen button index, stops the timer, scores the answer, updates the
 * averages and the gauge through CalculateRPM, and resets the lamps. Three flags (questionReady,
 * questionAnswered, lightUpXmasTreeCalled) gate this cycle, and questions are read from the
 * catalog arrays in rounds of quizLength.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PrilaTra{
public class CarsCatalogManager : MonoBehaviour
{
     //quiz
    public Image carImgHolder;
    /// <summary>
    /// Car pictures indexed by carID (quizInt + quizNum * quizLength), in the same order as
    /// correctAnswers and correctAnswerIndex.
    /// </summary>
    public Sprite[] carImg;
    /// <summary>
    /// Shown in carImgHolder by PlayNextQuiz and PlayAgain, in place of a car, between rounds.
    /// </summary>
    public Sprite quizInstructions;
    /// <summary>
    /// Number of questions loaded in the current round. LoadNextCar increments it after choosing
    /// the car, so during scoring it equals the count of questions shown, including the current
    /// one.
    /// </summary>
    public int quizInt;
    public int quizLength = 10;
    /// <summary>
    /// Zero-based round number. Each round advances quizLength entries through the catalog arrays.
    /// </summary>
    public int quizNum;
    public string[] correctAnswers;
    /// <summary>
    /// Button sprites and labels, indexed by button position 0 to 3. InitAnswerButtons and
    /// LoadNextCar always touch exactly four, so each array needs at least four entries.
    /// </summary>
    public Image[] carBtnImgs;
    public Text[] carBtnTxts;
    public string[] carURLs;
    /// <summary>
    /// Per-car slot of the correct answer, drawn again every time the car is loaded.
    /// correctAnswerInt holds the slot for the current question.
    /// </summary>
    public int[] correctAnswerIndex;
    public int correctAnswerInt;   
    public Sprite standardBtnImg;
    public Sprite correctAnswerBtnImg;
    public Sprite incorrectAnswerBtnImg;
     
    /// <summary>
    /// Three consecutive wrong names per car, in carID order. Car n uses entries 3n, 3n+1 and 3n+2,
    /// so this array must hold three times as many entries as correctAnswers.
    /// </summary>
    public string[] incorrectAnswers =
    {   
	"1923 Ford Model A",   
"1923 Ford Model T",   
"1925 Ford Model T",   
"1925 Chrysler Phaeton Coupe",   
"1924 Chrysler Phaeton Roadster",   
"1926 Chrysler B70 Phaeton",   
"1924 Studebaker Sedan",   
"1925 Studebaker Coupe",   
"1926 Studebaker Cruiser",   
"1927 Cadillac Roadmaster",   
"1926 Cadillac LaSalle",   
"1928 Cadillac Coupe",   
"1927 Durant M1",   
"1928 Durant M1",   
"1929 Durant M2",   
"1928 Packard 526 Coupe",   
"1927 Packard 526 Phaeton",   
"1928 Packard Phaeton Coupe",   
"1927 Packard Roadster",   
"1928 Packard 526 Phaeton",   
"1928 Packard 526 Phaeton Coupe",   
"1928 Ford Model T",   
"1930 Ford Model A",   
"1929 Ford Model T",   
"1929 Ford Model A Pickup",   
"1930 Ford Utility Pickup",   
"1930 Ford Model T Pickup",   
"1930 Pontiac Pickup",   
"1929 Chevrolet Pickup",   
"1930 Chevrolet DeLuxe Pickup",   
"1929 Ford Coupe",   
"1930 Ford Cabriolet",   
"1931 Ford Roadster",   
"1930 Ford Cabriolet",   
"1931 Ford Coupe",   
"1929 Ford Model A Roadster",   
"1930 Ford Model A Sports Cabriolet",   
"1931 Ford Roadster",   
"1932 Ford Model A",   
"1931 Ford Coupe",   
"1933 Ford Model A",   
"1932 Ford Sports Coupe",   
"1931 Pontiac 5 Window",   
"1932 Pontiac DeLuxe",   
"1933 Pontiac Coupe",   
"1932 Chevrolet 5 Window Coupe",   
"1934 Chevrolet Sports Coupe",   
"1933 Chevrolet Roadster",   
"1933 Ford Willys",   
"1932 Ford Vicky",   
"1934 Ford Willys",   
"1932 Plymouth Roadster",   
"1933 Plymouth DeLuxe",   
"1933 Plymouth Sports Coupe",   
"1934 Chevrolet Standard",   
"1934 Chevrolet Roadster",   
"1934 Chevrolet Coupe",   
"1934 Chevrolet Coupe",   
"1934 Chevrolet Sedan",   
"1935 Chevrolet Standard",   
"1934 Ford Roadster",   
"1935 Ford Coupe",   
"1933 Ford Cabriolet",   
"1934 Chevrolet Master DeLuxe",   
"1934 Chevrolet Cabriolet",   
"1935 Chevrolet Standard",   
"1935 Chevrolet Deluxe Coupe",   
"1934 Chevrolet Standard Coach",   
"1935 Chevrolet Roadster",   
"1934 Chevrolet Business Coupe",   
"1935 Chevrolet Cabriolet",   
"1936 Chevrolet Master DeLuxe",   
"1936 Ford Coupe",   
"1935 Ford Roadster",   
"1935 Ford Cabriolet",   
"1935 International Utility Wagon",   
"1935 International Hearse",   
"1936 International F2 Wagon",   
"1934 Plymouth Sedan",   
"1935 Plymouth Coupe",   
"1936 Plymouth Roadster",   
"1935 Ford Tudor",   
"1936 Ford Tudor",   
"1937 Ford Sports Coupe",   
"1936 Ford Cabriolet",   
"1937 Ford Sedan",   
"1936 Ford Coupe",   
"1935 Ford Tudor",   
"1936 Ford Roadster",   
"1937 Ford Sports Coupe",   
"1935 Hupmobile Touring Saloon",   
"1936 Hupmobile G427 Coupe",   
"1936 Hupmobile Sports Sedan",   
"1936 Studebaker Roadmaster",   
"1937 Studebaker Roadmaster",   
"1937 Studebaker Touring Coupe",   
"1936 Chevrolet GC Pickup",   
"1937 Chevrolet Utility Pickup",   
"1938 Chevrolet Utility Pickup",   
"1936 Chevrolet Master",   
"1937 Chevrolet DeLuxe",   
"1937 Chevrolet Cabriolet",   
"1937 Ford Roadster",   
"1937 Ford Sports Coupe",   
"1937 Ford Sedan",   
"1936 Ford Slantback",   
"1938 Ford Sports Coupe",   
"1937 Ford Touring Sedan",   
"1938 Chevrolet Master Deluxe",   
"1938 Chevrolet Touring Sedan",   
"1938 Chevrolet Business Sedan",   
"1939 Chevrolet Business DeLuxe",   
"1939 Chevrolet Master Sedan",   
"1940 Chevrolet Business Coupe",   
"1939 Ford Cabriolet",   
"1940 Ford Sedan",   
"1939 Ford Touring Coupe",   
"1940 Packard DeLuxe Coupe",   
"1939 Packard T120 Sedan",   
"1940 Packard 120",   
"1940 Chevrolet Touring Sedan",   
"1939 Chevrolet Business Sedan",   
"1941 Chevrolet Master Sedan",   
"1940 Ford Sports Coupe",   
"1940 Ford Sedan",   
"1940 Ford Master DeLuxe",   
"1940 Ford Roadster",   
"1940 Ford Touring Sedan",   
"1940 Ford Cabriolet",   
"1940 Ford Sports Coupe",   
"1941 Ford Deluxe Coupe",   
"1940 Ford Master Deluxe",   
"1941 Ford Deluxe Sedan",   
"1940 Ford Deluxe Coupe",   
"1940 Ford Touring Coupe",   
"1940 Mercury Sedan",   
"1940 Mercury Roadster",   
"1940 Mercury M8",   
"1939 Ford Willys Coupe",   
"1939 Ford Vicky",   
"1939 Ford Deluxe",   
"1940 Chevrolet Sports Coupe",   
"1940 Chevrolet Sedan",   
"1940 Chevrolet Cabriolet",   
"1941 Ford Touring Coupe",   
"1941 Ford Deluxe",   
"1941 Ford Sedan",   
"1942 Packard Master Sedan",   
"1941 Packard 120",   
"1942 Packard 160 Convertible Sedan"	
    };

    //TREE LIGHTS   
   
    public Sprite unlitAmber;
    /// <summary>
    /// Each lamp group swaps between a lit and an unlit sprite. Red uses the lit sprite as its
    /// resting state after an answer.
    /// </summary>
    public Sprite litAmber;
    public Sprite unlitGreen;
    public Sprite litGreen;
    public Sprite unlitRed;
    public Sprite litRed;

    public Image[] preStageAmberLights;
    public Image[] stageAmberLights;
    public Image[] amberLights01;
    public Image[] amberLights02;
    public Image[] amberLights03;
    public Image[] greenLights;
    public Image[] redLights;
    /// <summary>
    /// Seconds between lamp stages. The coroutine waits five times, so at the default 0.1 the green
    /// lamps light and the timer starts 0.5 s after StartQuiz.
    /// </summary>
    public float xmasTreeLightInterval = 0.1f;

    //timer 
     public int correctCount;
    public float reactionTime;
    /// <summary>
    /// Mean time over every answered question in the round, right or wrong. correctTotalTime sums
    /// only the correct ones and feeds the gauge.
    /// </summary>
    public float avgReactTime;
    public float questionTimer;
    public Text quizIntReadout;
    public Text correctCountReadout;
    public Text reactionTimeReadout;
    public Text avgReactTimeReadout;
    public Text questionTimerReadout;
    public Text rpmReadout;
    public Image rpmDial;
    public Transform rpmPointer;

    /// <summary>
    /// timerIsRunning drives the live readout in Update. questionReady is true from when a car
    /// loads until it is answered. questionAnswered and lightUpXmasTreeCalled together decide
    /// whether StartQuiz may start the light sequence.
    /// </summary>
    public bool timerIsRunning;
    public bool questionReady;
    public bool questionAnswered;
    public bool lightUpXmasTreeCalled = false;
    public float startTime;
    public float stopTime;
    public float thisQuestionTime;
    public float totalTime;
    public float correctTotalTime;
    public float rpmScore;

    public Image finalScoreBG;
    public Text finalScoreReadout;
    public Button startBtn;
    public Text startBtnTxt;

    //audio
    public AudioSource audioSource;
    public AudioClip wrongAnswerBuzz;
    public AudioClip correctBell;
    public AudioClip dragRace;

    public bool debug;

    public void Start()
    {
        InitAnswerButtons();   
    }

    public void InitAnswerButtons()
    {
        for(int i = 0; i < 4; i ++)
        {
            carBtnTxts[i].text = "Answer " + (i + 1).ToString();
            carBtnImgs[i].sprite = standardBtnImg;
        }
        startBtn.gameObject.SetActive(true);
        startBtnTxt.text = "Start";
        finalScoreBG.gameObject.SetActive(false);

        questionReady = false;
        questionAnswered = false;
        lightUpXmasTreeCalled = false;
    }

    public void Update()
    {
        if(timerIsRunning)
        {
		    // Time.time is in seconds, so this keeps the readout below 1000 s.
		    float seconds = (Time.time - startTime) % 1000;
            // Three decimal places, matching the reaction-time and average readouts.
            questionTimerReadout.text = seconds.ToString("f3");
        } 
    }

    public void StartQuiz()
    {

        // Both flags false is the first question after a reset, and both true means the last
        // question was answered. If the lamps have started but no answer has come in yet, the call
        // is ignored, so a second coroutine never runs over the first.
        if(!questionAnswered && !lightUpXmasTreeCalled)
        {
            if(debug){print("if !questionAnswered && !lightUpXmasTreeCalled - questionAnswered : " + questionAnswered + " lightUpXmasTreeCalled : " + lightUpXmasTreeCalled);}
            // The coroutine is started by its string name, so renaming LightUpXmasTree without
            // changing this string would break the start.
            StartCoroutine("LightUpXmasTree");
        }
        else if(questionAnswered && lightUpXmasTreeCalled)
        {
            if(debug){print("else - questionAnswered : " + questionAnswered + " lightUpXmasTreeCalled : " + lightUpXmasTreeCalled);}
            lightUpXmasTreeCalled = false;
            questionAnswered = false;
            StartCoroutine("LightUpXmasTree");
        }
    }

    /// <summary>
    /// Ends by calling LoadNextCar, so the timer starts at the same moment the green lamps light.
    /// </summary>
    public IEnumerator LightUpXmasTree()
    { 
        // Set before the first wait so that StartQuiz rejects presses made while the lamps are
        // cycling.
        lightUpXmasTreeCalled = true;

         for(int i = 0; i < preStageAmberLights.Length; i ++)
            {
                preStageAmberLights[i].sprite = litAmber; 
            } 
        
         for(int i = 0; i < redLights.Length; i ++)
            {
                redLights[i].sprite = unlitRed; 
            }

        // Clears the right and wrong highlights left on the buttons by the previous answer.
        for(int i = 0; i < carBtnImgs.Length; i ++)
        {
            carBtnImgs[i].sprite = standardBtnImg;
        }

        yield return new WaitForSeconds(xmasTreeLightInterval);

         for(int i = 0; i < stageAmberLights.Length; i ++)
            {
                stageAmberLights[i].sprite = litAmber; 
            } 

        yield return new WaitForSeconds(xmasTreeLightInterval);

         for(int i = 0; i < amberLights01.Length; i ++)
            {
                amberLights01[i].sprite = litAmber; 
            } 

        yield return new WaitForSeconds(xmasTreeLightInterval);

         for(int i = 0; i < amberLights02.Length; i ++)
            {
                amberLights02[i].sprite = litAmber; 
            }

        yield return new WaitForSeconds(xmasTreeLightInterval);

         for(int i = 0; i < amberLights03.Length; i ++)
            {
                amberLights03[i].sprite = litAmber; 
            } 

        yield return new WaitForSeconds(xmasTreeLightInterval);

         for(int i = 0; i < greenLights.Length; i ++)
            {
                greenLights[i].sprite = litGreen; 
            }

            audioSource.clip = dragRace;
            audioSource.Play();

       LoadNextCar();
    }

    /// <summary>
    /// Puts the lamps in their post-answer state, with ambers and greens unlit and reds lit.
    /// LightUpXmasTree unlights the reds again at the next start.
    /// </summary>
    public void ResetXmasTreeLights()
    {
        for(int i = 0; i < stageAmberLights.Length; i ++)
            {
                stageAmberLights[i].sprite = unlitAmber; 
            }

        for(int i = 0; i < preStageAmberLights.Length; i ++)
            {
                preStageAmberLights[i].sprite = unlitAmber; 
            }

        for(int i = 0; i < amberLights01.Length; i ++)
            {
                amberLights01[i].sprite = unlitAmber; 
            }

        for(int i = 0; i < amberLights02.Length; i ++)
            {
                amberLights02[i].sprite = unlitAmber; 
            }

        for(int i = 0; i < amberLights03.Length; i ++)
            {
                amberLights03[i].sprite = unlitAmber; 
            }

        for(int i = 0; i < greenLights.Length; i ++)
            {
                greenLights[i].sprite = unlitGreen; 
            }

        for(int i = 0; i < redLights.Length; i ++)
            {
                redLights[i].sprite = litRed; 
            }
    }

    public void LoadNextCar()
    {
        // Example: round 1 (quizNum), question 3 (quizInt), with quizLength 10, gives carID 13.
        // carImg, correctAnswers and correctAnswerIndex must all reach that index.
        int carID = quizInt + (quizNum * quizLength);
        int iterator = 0;
        int incorrectAnswerIdx = 0;

        // The integer overload excludes the upper bound, so this gives a slot from 0 to 3.
        correctAnswerIndex[carID] = Random.Range(0, 4);
        correctAnswerInt = correctAnswerIndex[carID];

        if(debug){print("correctAnswerIndex[" + carID + "] : " + correctAnswerIndex[carID]);} 

        // iterator counts only the non-correct slots, so it runs 0, 1, 2 and the three wrong names
        // fill the other buttons in order.
        for(int i = 0; i < 4; i ++)
        {
            if(i == correctAnswerIndex[carID])
            {
                carBtnTxts[i].text = correctAnswers[carID]; 
                if(debug){print("correctAnswer : " + correctAnswers[carID]);}
            }
            else if(i != correctAnswerIndex[carID])
            {
                // Each car has three wrong names, so this offset is carID*3 plus iterator 0..2:
                // quizInt*3, with quizNum*quizLength*3 added for the rounds before. Question 3 of
                // round 0 reads entries 9, 10 and 11 of incorrectAnswers; question 0 of round 1
                // reads 30, 31 and 32.
                incorrectAnswerIdx = (quizInt * 3) + (quizNum * quizLength * 3) + iterator;
                
                if(debug){print("incorrectAnswerIdx : " + incorrectAnswerIdx);}

                carBtnTxts[i].text = incorrectAnswers[incorrectAnswerIdx];
                
                iterator ++;
            }
        }
        
        // Incremented before the image and readout update, so the readout shows a one-based
        // question number.
        quizInt ++;
        carImgHolder.sprite = carImg[carID];
        quizIntReadout.text = quizInt.ToString();
        // questionReady is set before StartTimer, so StopTimer records a time for this question.
        questionReady = true; 

        StartTimer();
    }

    public void StartTimer()
    {
       timerIsRunning = true;
       startTime = Time.time; 
    }

    public void StopTimer()
    {
        // The timer stops on any call, but a time is recorded only while a question is waiting for
        // an answer. A press after answering does not overwrite reactionTime.
        timerIsRunning = false;
        if(questionReady)
        {
            stopTime = Time.time;
            thisQuestionTime = stopTime - startTime;
            reactionTime = thisQuestionTime;
            reactionTimeReadout.text = thisQuestionTime.ToString("f3");
        }
    }

    public void CalculateRPM()
    {
        // fillAmount is rpmScore / 7 scaled by this factor. A score of 5.5 gives 5.5 / 7 × 0.74 ≈
        // 0.581.
        float fillDegree = .74f;
        float rpmPctFactor = 0f;

        // The gauge value is 7 minus the mean reaction time of correct answers, in seconds. A mean
        // of 1.5 s gives 5.5, shown as 5500 rpm. Slower means drop it below zero. A round can end
        // with no correct answers, so the gauge then reads zero.
        rpmScore = correctCount > 0 ? 7f - (correctTotalTime / correctCount) : 0f; 
        rpmReadout.text = Mathf.Round(rpmScore * 1000f).ToString();
        rpmPctFactor = (rpmScore * 1000f) / 7000f;

        if(debug){print("rpmPctFactor : " + rpmPctFactor);}
        if(debug){print("rpmDial.fillAmount : " + rpmPctFactor * fillDegree);}

        rpmDial.fillAmount = rpmPctFactor * fillDegree;

        // quizInt reaches quizLength only after the last question of the round is loaded. The
        // final score is the gauge value times the correct count times 1000, for example 5.5 × 8 ×
        // 1000 = 44000.
        if(quizInt == quizLength)
        {
            finalScoreBG.gameObject.SetActive(true);
            finalScoreReadout.text = Mathf.Round(rpmScore * correctCount * 1000f).ToString();
        }

        // Wraps back to the first round once quizNum × quizLength equals the catalog length
        // exactly. With 50 answers and rounds of 10, the fifth round's increment makes quizNum 5,
        // and this resets it to 0.
        if(quizNum * quizLength == correctAnswers.Length)
        {
            quizNum = 0;
        }
    }


    public void CheckAnswer(int btnInt)
    {
      // Stopping first fixes reactionTime at the moment of the press, before any scoring work. The
      // timer also stops when no question is open, which does not record a time.
      StopTimer();

      if(debug){print("Button pressed = btnInt : " + btnInt);} 
      if(debug){print("correctAnswerInt : " + correctAnswerInt);}

      // After an answer questionReady is false, so extra presses do nothing until the next car
      // loads.
      if(questionReady)
      {
          if(btnInt == correctAnswerInt)
          {
              correctCount ++;
              // Only correct answers add to this total, which CalculateRPM averages for the gauge.
              correctTotalTime = correctTotalTime + reactionTime;

              correctCountReadout.text = correctCount.ToString();
              carBtnImgs[btnInt].sprite = correctAnswerBtnImg;

              audioSource.clip = correctBell;
              audioSource.Play();

              CalculateRPM();

              questionAnswered = true;
              questionReady = false;      
          }
          else if(btnInt != correctAnswerInt)
          {
              carBtnImgs[btnInt].sprite = incorrectAnswerBtnImg;
              // Wrong answers also mark the correct button so the player sees the answer. Here the
              // gauge is not recalculated.
              carBtnImgs[correctAnswerInt].sprite = correctAnswerBtnImg;

              audioSource.clip = wrongAnswerBuzz;
              audioSource.Play();
             
             questionAnswered = true;
             questionReady = false;   
          }      

        totalTime = totalTime + reactionTime;
        // quizInt is at least 1 here because a car has loaded. Example: times of 1.2, 0.8 and 1.0
        // s over three questions give 3.0 / 3 = 1.000.
        avgReactTime = (totalTime/quizInt);
        avgReactTimeReadout.text = avgReactTime.ToString("f3");

        // When quizInt equals quizLength - 1, neither branch runs and the button keeps its earlier
        // text.
        if(quizInt < quizLength - 1)
        {
            startBtnTxt.text = "Next";
        }
        else if(quizInt == quizLength)
        {   
            // The round index is advanced before CalculateRPM so its wrap check sees the finished
            // round. On a correct last answer CalculateRPM already ran once above with the old
            // quizNum.
            quizNum ++;
            CalculateRPM();
            // Hiding the start button ends the round. PlayNextQuiz or PlayAgain must be called to
            // show it again.
            startBtn.gameObject.SetActive(false);
        }

        ResetXmasTreeLights();
      } 
    }

    /// <summary>
    /// Resets only the per-round counter and time. quizNum is kept, so the next round continues
    /// in the catalog. correctCount and correctTotalTime also carry over; totalTime restarts with
    /// quizInt, which the average reaction time divides it by.
    /// </summary>
    public void PlayNextQuiz()
    {
       InitAnswerButtons();
       startBtn.gameObject.SetActive(true);
       finalScoreBG.gameObject.SetActive(false);
       carImgHolder.sprite = quizInstructions;
       quizInt = 0;
       totalTime = 0;
    }

    /// <summary>
    /// Returns to the first round of the catalog. Unlike PlayNextQuiz it also zeroes quizNum,
    /// correctCount and correctTotalTime, so the gauge and final score start fresh.
    /// </summary>
    public void PlayAgain()
    {
       InitAnswerButtons();
       startBtn.gameObject.SetActive(true);
       finalScoreBG.gameObject.SetActive(false);
       carImgHolder.sprite = quizInstructions;
       quizInt = 0;
       quizNum = 0;
       correctCount = 0;
       totalTime = 0;
       correctTotalTime = 0;
    }
}
}
