# __redir_fixdfdi - double in fa0 to signed 64-bit in a1:a0, toward zero,
# through __redir_fixunsdfdi on the magnitude.
	.text
	.align	2
	.globl	__redir_fixdfdi
	.type	__redir_fixdfdi, @function
__redir_fixdfdi:
	addi	sp, sp, -16
	sw	ra, 12(sp)
	sw	s0, 8(sp)
	fcvt.d.w	ft0, zero
	flt.d	s0, fa0, ft0
	beqz	s0, 1f
	fneg.d	fa0, fa0
1:
	call	__redir_fixunsdfdi
	beqz	s0, 2f
	snez	t0, a0
	neg	a0, a0
	neg	a1, a1
	sub	a1, a1, t0
2:
	lw	s0, 8(sp)
	lw	ra, 12(sp)
	addi	sp, sp, 16
	ret
	.size	__redir_fixdfdi, .-__redir_fixdfdi
