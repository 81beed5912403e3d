/*
 * Recolors a list of particle systems from one color. It drops the input alpha, passes the hue
 * through TFTools.WrapValue with 0.15 over the 0–1 range, and scales brightness to 35%.
 */
using UnityEngine;
using System.Collections.Generic;

public class CloudGen : MonoBehaviour {
    public List<ParticleSystem> particleSystemList = new List<ParticleSystem>();

    public void SetColor(Color _color) {
        Color rgbColor = new Color(_color.r, _color.g, _color.b);
        HSBColor hsbColor = HSBColor.FromColor(rgbColor);
        hsbColor.h = TFTools.WrapValue(hsbColor.h, 0.15f, 0f, 1f);
        hsbColor.b = hsbColor.b * 0.35f;
        rgbColor = HSBColor.ToColor(hsbColor);

        foreach(ParticleSystem p in particleSystemList) {
            // Each system gets its own random alpha between 35 and 65 out of 255. Live particles
            // are rewritten, and startColor is set so new particles match.
            float rngAlpha = UnityEngine.Random.Range(35f, 65f);
            rgbColor.a = TFTools.ConvertFrom255(rngAlpha);
            ParticleSystem.Particle[] parts = new ParticleSystem.Particle[p.particleCount];
            p.GetParticles(parts);
            for (int i = 0; i < parts.Length; i++) {
                parts[i].color = rgbColor;
            }

            p.SetParticles(parts, p.particleCount);
            p.startColor = rgbColor;
        }
    }
}
