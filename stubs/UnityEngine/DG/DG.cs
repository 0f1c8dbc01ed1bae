// Stands in for DOTween's namespaces: src/ imports them but calls nothing in them.
namespace DG.Tweening.Core.Easing { }
