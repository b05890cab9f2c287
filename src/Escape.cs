/*
 * Makes an AI character flee from the object tagged Player while keeping that object as its attack
 * target. Each frame it finds the player again if the reference is gone or inactive. While the
 * character is not ragdolled, it restores the target and the escape state if either has changed.
 */
using UnityEngine;
using RootMotion.Dynamics;

public class Escape : MonoBehaviour
{

    AICharacter _aiCharacter;
    Transform _mainCharacter;

    RagdollHelper _ragdollHelper;

    void Awake()
    {
        _aiCharacter = GetComponent<AICharacter>();
        _mainCharacter = GameObject.FindGameObjectWithTag("Player").transform;
        _aiCharacter.Escape(_mainCharacter);
        _aiCharacter.AttackTarget = _mainCharacter;

        _ragdollHelper = GetComponent<RagdollHelper>();
    }

    void Update()
    {
        // An inactive player object is replaced by a new tag lookup, since FindGameObjectWithTag
        // returns only active objects.
        if (_mainCharacter == null || (_mainCharacter != null && !_mainCharacter.gameObject.activeSelf))
            _mainCharacter = GameObject.FindGameObjectWithTag("Player").transform;

        if (!_ragdollHelper.ragdolled)
        {
            if (_aiCharacter.AttackTarget != _mainCharacter)
                _aiCharacter.AttackTarget = _mainCharacter;
            if (_aiCharacter.CurrentState != AICharacterState.Escape)
            {
                _aiCharacter.Escape(_mainCharacter);
                _aiCharacter.AttackTarget = _mainCharacter;
            }
        }
    }
}
