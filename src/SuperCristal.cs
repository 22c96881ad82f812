/*
 * A pickup showing one of two sprites picked at random, which stays still until the Player-tagged
 * object comes within 12 units and from then on moves every frame along transform.right at speed.
 */
using UnityEngine;

public class SuperCristal : MonoBehaviour
{
    public float speed;
    Transform _player;
    bool _active;
    public int RandomInt;

    public Sprite[] spriteCristal;

    void Start()
    {
        // Выбор корректной картинки
        RandomInt = Random.Range(0, 2);
        GetComponent<SpriteRenderer>().sprite = spriteCristal[RandomInt];

        _player = GameObject.FindWithTag("Player").transform;
    }

    void Update()
    {
        Move();
    }

    void Move()
    {
        // Проверка дистанции
        float _dist = Vector2.Distance(transform.position, _player.position);
        // _active is never reset, so movement continues once triggered.
        if (_dist < 12) _active = true;

        // Движение в сторону игрока
        if (_active) transform.Translate(transform.right * speed * Time.deltaTime);  
    }
}
