using UnityEngine;

/// <summary>
/// The level's controller on the main camera: keeps the spawns coming, opens the win and lose
/// panels and turns the modules chosen in the hangar into the flags the level reads.
/// </summary>
public class MenuOnLevel : MonoBehaviour {

    public AudioSource source_temp;

    [HideInInspector]
    public MoveAndShoot hero; //Игрок

    public CreateEnemy createEnemy;
    public CreateMeteor createMeteor;

    public GameObject winPanel; //Окно победы
    public GameObject losePanel; //Окно поражения

    //Модули, каждый читается на уровне как флаг под своим именем
    private string[] moduls = { "Double", "Triple", "Inhibitor", "Accelerator", "Destroyer", "Antidestroyer",
        "Lucker", "Longer", "Flash", "Regenerator", "Regenerator2", "Magnite" };

    void Awake() {
        // The hangar saves the chosen modules as ModulName_1..NumberModuls; each module's flag is
        // "yes" when it is among them and "no" otherwise.
        for (int i = 0; i < moduls.Length; i++) {
            PlayerPrefs.SetString(moduls[i], "no");
            for (int j = 1; j <= PlayerPrefs.GetInt("NumberModuls"); j++) {
                if (PlayerPrefs.GetString("ModulName_" + j) == moduls[i]) {
                    PlayerPrefs.SetString(moduls[i], "yes");
                }
            }
        }
        PlayerPrefs.Save();
    }

    void Start() {
        CreateEnemyAsteroid();
    }

    /// <summary>
    /// Starts the next spawn, an enemy or a meteor at even odds. Each spawn calls this once when
    /// it is done, so one spawn is always on its way.
    /// </summary>
    public void CreateEnemyAsteroid() {
        if (Random.Range(0, 2) == 0) {
            createEnemy.StartCoroutine("EnemyCreate");
        } else {
            createMeteor.StartCoroutine("MeteorCreate");
        }
    }

    //Победа
    public void SelectWin() {
        winPanel.SetActive(true);
        hero.Victory();
        PlayerPrefs.Save();
    }

    //Поражение
    public void SelectLose() {
        losePanel.SetActive(true);
    }
}
