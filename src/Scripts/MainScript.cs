/*
 * Runs the infection loop. Start marks the first of people as infected and gives control to the
 * infected person with the highest Index. Each time the sneezes run out, ReturnToSelection
 * advances the day, rolls infection for every uninfected person, moves newly infected ones into
 * the infected list and picks the new controller. Assigning the index property checks for a win.
 * DayCount calls GameOver once the day limit is reached.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainScript : MonoBehaviour
{
    public DayCount dayCount;
    public SneezeCount sneezeCount;

    public Person[] people;
    /// <summary>
    /// Compared with the chosen person's Index: reaching it wins.
    /// </summary>
    public float bossIndex = 20f;
    private int _index;
    public string GameOverScreen = "Loser";
    public string winscene = "Winner";
    private readonly List<Person> _people = new List<Person>();
    private readonly List<Person> infected = new List<Person>();
    private ContagiousPerson currentContagion;
    /// <summary>
    /// Every assignment also checks for a win. With bossIndex 20, a returned Index of 20 calls Win
    /// immediately.
    /// </summary>
    private int index
    {
        get { return _index; }
        set {
            _index = value;
            if (_index >= bossIndex)
            {
                Win();
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        if (dayCount != null)
        {
            // Gives DayCount the reference it needs to call GameOver.
            dayCount.main = this;
        }
        if (people != null)
        {
            // For some reason, if we do _people = people, it will replace the whole list.
            _people.AddRange(people);
            // people[0] is the first carrier, so people needs at least one entry. Without one,
            // SetCurrentContagion has nobody to read.
            infected.Add(_people[0]);
            _people.RemoveAt(0);
        }
        index = SetCurrentContagion();

    }
    public void GameOver()
    {
        Debug.Log("Gameover");
        //zapnutí kurzoru při gameoveru
        if(currentContagion != null)
        {
            UnityStandardAssets.Characters.FirstPerson.FirstPersonController fpc = currentContagion.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>();

            if (fpc != null)
            {
                fpc.m_MouseLook.SetCursorLock(false);
            }
        }
        
        // If the lose scene cannot be loaded, the only effect is the log line and the cursor
        // unlock.
        if (Application.CanStreamedLevelBeLoaded(GameOverScreen))
        {
            SceneManager.LoadScene(GameOverScreen);
        }
    }
    void Update()
    {
        // (Cheats only work on PC) - Sets the very next contagion to infected.
        if (Input.GetMouseButtonDown(1) && Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftAlt))
        {
            for (int i = 0; i < _people.Count; i++)
            {
                Person current = _people[i];
                // Takes the first person in list order whose Index exceeds the current one, not
                // the smallest such Index. ReturnToView then sees a count below 1, ends the day,
                // and CalculateInfected returns true for that person, who is moved into infected.
                if (current.Index > index)
                {
                    current.AUTOINFECT();
                    sneezeCount.AUTOREMOVECOUNT();
                    currentContagion.ReturnToView();
                    break;
                }
            }
        }
    }

    void Win()
    {
        UnityStandardAssets.Characters.FirstPerson.FirstPersonController fpc = currentContagion.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>();

        if (fpc != null)
        {
            // Frees the cursor so the win scene's UI can be clicked.
            fpc.m_MouseLook.SetCursorLock(false);
        }
        //zapnutí kurzoru když jste vyhráli
        Debug.Log("WIN!");
        if(Application.CanStreamedLevelBeLoaded(winscene))
        {
            SceneManager.LoadScene(winscene);

        }

    }

    public void ReturnToSelection()
    {
        // Figure out who's infectious, who's not.
        // We have a current contagion..
        EndOfDay();
        // Select next person, who's contagious.
        index = SetCurrentContagion();
    }

    void EndOfDay()
    {
        // The day advances before the infection rolls. The rolls still run even when this call
        // starts the game-over load.
        if (dayCount != null)
            dayCount.IncreaseDay();

        for (int i = 0; i < _people.Count; i++)
        {
            if (i >= _people.Count) break;

            Person p = _people[i];
            // Calculate infected
            if (p.CalculateInfected())
            {
                infected.Add(p);
                // Removing shifts the next person into slot i, so i-- makes sure that person is
                // still checked. With [A,B,C] where A is infected, B is examined next at index 0.
                _people.RemoveAt(i);
                i--;
            }
        }
    }

    int SetCurrentContagion()
    {
        // Because of >=, the last person in the list wins a tie on Index.
        Person person = infected[0];
        foreach (Person p in infected)
        {
            if (p.Index >= person.Index)
            {
                person = p;
            }
        }

        ContagiousPerson cp = person.GetComponent<ContagiousPerson>();
        if (currentContagion != null)
        {
            // The previous person is disabled before the new one is enabled. When the same person
            // is chosen again, they end up enabled.
            currentContagion.Enable(false);
        }
        if (cp != null)
        {
            cp.Enable(true);
            cp.main = this;
        }
        currentContagion = cp;
        // Each new contagion starts with a full set of sneezes.
        sneezeCount.ResetCounter();
        // The caller assigns this to index, which can trigger Win.
        return person.Index;
    }
}
